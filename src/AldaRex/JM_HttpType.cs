namespace AldaRex
{
    public enum JM_HttpType
    {
        /// <summary>
        /// Same members and values as Melrivia_HttpType, yet converting between them needs a cast.
        /// </summary>
        GET, POST, PUT, DELETE
    }
}
