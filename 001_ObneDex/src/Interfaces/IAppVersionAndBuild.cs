/*
 * A contract for platform code to report its version and build numbers as strings.
 */
namespace ObneDex.Interfaces
{
    public interface IAppVersionAndBuild
    {
        string GetVersionNumber();
        string GetBuildNumber();
    }
}
