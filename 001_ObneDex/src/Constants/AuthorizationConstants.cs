using System;
using Xamarin.Essentials;

namespace ObneDex.Constants
{
    /// <summary>
    /// The bearer token of the logged-in user, kept in SecureStorage under "AccessToken",
    /// "expires_in" and "issuedate" so that App can restore it on the next start.
    /// </summary>
    public static class AuthorizationConstants
    {
        public static string AccessToken { get; set; }
        /// <summary>
        /// Lifetime of the token in seconds, counted from IssueDate.
        /// </summary>
        public static int ExpiresIn { get; set; }
        public static DateTime IssueDate { get; set; }

        public static void Logout()
        {
            AccessToken = null;
            ExpiresIn = 0;
            IssueDate = DateTime.MinValue;
            SecureStorage.Remove("AccessToken");
            SecureStorage.Remove("expires_in");
            SecureStorage.Remove("issuedate");
        }
    }
}
