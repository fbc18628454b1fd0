/*
 * A contract whose one method, CloseApp, platform code implements.
 */
namespace ObneDex.Interfaces
{
    public interface IAndroidMethods
    {
        void CloseApp();
    }
}
