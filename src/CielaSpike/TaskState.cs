/*
 * Lists task states; Init is 0 and so the default, and Running, Done, Cancelled and Error follow
 * it.
 */
namespace CielaSpike
{
    public enum TaskState
    {
        Init,
        Running,
        Done,
        Cancelled,
        Error
    }
}
