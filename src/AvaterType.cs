/// <summary>
/// Kind of avatar picture; MyIconManager.Avaters is ordered like it. No value is named in the code.
/// </summary>
public enum AvaterType
{
}
