/*
 * Declares one parameterless Init method that implementing types must provide.
 */
namespace frame8.Logic.Core.Interfaces
{
    public interface IInitializable8
    {
        void Init();
    }
}
