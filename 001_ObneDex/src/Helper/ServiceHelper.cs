using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ObneDex.Constants;
using ObneDex.ServiceDeserializer;

namespace ObneDex.Helper
{
    public static class ServiceHelper
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Formats the address with the args, puts it under the service's base address and GETs
        /// it with the bearer token. A link handed back by the service goes the same way.
        /// </summary>
        public static Task<T> CallService<T>(string url, params string[] args)
        {
            return Send<T>(new HttpRequestMessage(HttpMethod.Get, GetAddress(url, args)), true);
        }

        /// <summary>
        /// Same as CallService, for the addresses that need no login.
        /// </summary>
        public static Task<T> CallServiceWithoutToken<T>(string url, params string[] args)
        {
            return Send<T>(new HttpRequestMessage(HttpMethod.Get, GetAddress(url, args)), false);
        }

        /// <summary>
        /// Posts e-mail, new password and confirmation (in that order in args) as a ForgotPassRequest.
        /// </summary>
        public static Task<T> ForgotPasswordService<T>(string url, string[] args)
        {
            var forgotPassRequest = new ForgotPassRequest { Email = args[0], NewPassword = args[1], ConfirmPassword = args[2] };
            var request = new HttpRequestMessage(HttpMethod.Post, GetAddress(url))
            {
                Content = new StringContent(JsonConvert.SerializeObject(forgotPassRequest), Encoding.UTF8, "application/json")
            };
            return Send<T>(request, false);
        }

        public static Uri GetAddress(string url, params string[] args)
        {
            if (args != null && args.Length > 0)
                url = string.Format(url, args);
            return new Uri(new Uri(ServiceConstants.BaseUrl), url);
        }

        static async Task<T> Send<T>(HttpRequestMessage request, bool withToken)
        {
            if (withToken)
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", AuthorizationConstants.AccessToken);

            using (var response = await client.SendAsync(request))
            {
                // The status text is kept in the message, so the pages can leave out "Bad Request".
                if (!response.IsSuccessStatusCode)
                    throw new Exception($"{(int)response.StatusCode} {response.ReasonPhrase}");

                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
        }
    }
}
