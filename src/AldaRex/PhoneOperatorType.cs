/*
 * Lists phone operators plus None; the numbering differs from TelecomType, where Ooredoo is 0, not
 * 2.
 */
namespace AldaRex
{
    public enum PhoneOperatorType
    {
        MPT, Belverex, Ooredoo, None
    }
}
