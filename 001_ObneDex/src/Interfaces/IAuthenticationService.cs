using System.Threading.Tasks;

namespace ObneDex.Interfaces
{
    public interface IAuthenticationService
    {
        /// <summary>
        /// Logs in at the service's token address and keeps the token; throws with the service's
        /// message when the e-mail and password are refused.
        /// </summary>
        Task Login(string email, string password);
    }
}
