/// <summary>
/// Lists telecom operators from Ooredoo 0 to MyTel 3; the order differs from PhoneOperatorType, so
/// convert by name, not number.
/// </summary>
public enum TelecomType
{
    Ooredoo, Belverex, MPT, MyTel
}
