/// <summary>
/// Avatar animation of a btnAvaterAnimation; its name gives the label's text id ("ID_" + name). No value is
/// named in the code.
/// </summary>
public enum AvaterAnimation
{
}
