/*
 * Classifies an event result; Successful is 0, so an unset value reads Successful, not Unknown.
 */
namespace NorroVan
{
    public enum NorroVanEventType
    {
        Successful,
        Illegal,
        Failed,
        Unknown
    }
}
