/*
 * Names the HTTP methods GET, POST, PUT and DELETE as the values 0 to 3.
 */
namespace AldaRex
{
    public enum Melrivia_HttpType
    {
        GET, POST, PUT, DELETE
    }
}
