/*
 * Selects a server, Global, Local or Myanmar, numbered 0 to 2, with Global as the default.
 */
namespace AldaRex
{
    public enum ServerType
    {
        Global, Local, Myanmar
    }
}
