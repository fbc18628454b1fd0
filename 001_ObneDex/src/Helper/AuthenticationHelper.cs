/*
 * Logs in by posting the e-mail and password as a URL-encoded password-grant form to the token
 * address, then reads the JSON reply. On success it keeps access_token, expires_in and the local
 * time of issue in AuthorizationConstants, where ServiceHelper reads the bearer token. It also
 * writes the same three values as strings to SecureStorage.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ObneDex.Constants;
using ObneDex.Interfaces;
using Xamarin.Essentials;

namespace ObneDex.Helper
{
    /// <summary>
    /// Logs in at the service's token address (OAuth password grant) and keeps the token in
    /// AuthorizationConstants and SecureStorage.
    /// </summary>
    public class AuthenticationHelper : IAuthenticationService
    {
        /// <summary>
        /// One client shared by every login, separate from ServiceHelper's own.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        public async Task Login(string email, string password)
        {
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "grant_type", "password" },
                { "username", email },
                { "password", password }
            });

            using (var response = await client.PostAsync(ServiceHelper.GetAddress(ServiceConstants.Token), form))
            {
                // The body is parsed before the status is checked, so a refusal can show the
                // service's error_description. A reply that isn't JSON throws here instead.
                var token = JObject.Parse(await response.Content.ReadAsStringAsync());
                if (!response.IsSuccessStatusCode)
                    throw new Exception((string)token["error_description"] ?? response.ReasonPhrase);

                AuthorizationConstants.AccessToken = (string)token["access_token"];
                // The explicit int cast throws if expires_in is missing or not a number, after
                // AccessToken has already been set.
                AuthorizationConstants.ExpiresIn = (int)token["expires_in"];
                AuthorizationConstants.IssueDate = DateTime.Now;

                await SecureStorage.SetAsync("AccessToken", AuthorizationConstants.AccessToken);
                await SecureStorage.SetAsync("expires_in", AuthorizationConstants.ExpiresIn.ToString());
                // Saved with the current culture's DateTime.ToString, so reading it back needs a
                // parse in the same culture.
                await SecureStorage.SetAsync("issuedate", AuthorizationConstants.IssueDate.ToString());
            }
        }
    }
}
