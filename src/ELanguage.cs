/// <summary>
/// Seven language values, three of them Myanmar variants, then None at 7.
/// </summary>
public enum ELanguage
{
    English,
    MyanmarOriginal,
    Myanmar,
    Myanmar_Zawgyi,
    Chinese,
    Thailand,
    Malaysia,
    None
}
