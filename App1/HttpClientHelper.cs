using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using App1.Models;
using App1.Views;
using Newtonsoft.Json;

namespace App1
{
    /// <summary>
    /// Calls the server at HomePage.url; every request carries the bearer token.
    /// </summary>
    public static class HttpClientHelper
    {
        public static HttpClient HttpClient { get; } = new HttpClient();

        /// <summary>
        /// Signs in with a user name and password; a wrong pair gives false and keeps the current
        /// sign-in.
        /// </summary>
        public static Task<bool> Gettocken(string user, string password)
        {
            var formdata = new MultipartFormDataContent
            {
                { new StringContent(user), "UserName" },
                { new StringContent(password), "Password" }
            };
            return SignIn(formdata, "/api/Account/GetTocken");
        }

        public static Task<bool> GuestTocken()
        {
            return SignIn(new MultipartFormDataContent(), "/api/Account/GuestTocken");
        }

        /// <summary>
        /// The user is set before the token, so a page that waits for the token finds its user.
        /// </summary>
        private static async Task<bool> SignIn(HttpContent formdata, string path)
        {
            var response = await HttpClient.PostAsync(HomePage.url + path, formdata).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                return false;
            string tocken = JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            string user = await Send(new HttpRequestMessage(HttpMethod.Get, HomePage.url + "/api/Account/GetUser"), tocken).ConfigureAwait(false);
            HomePage.user = JsonConvert.DeserializeObject<UserModel>(user);
            HomePage.tockenStr = tocken;
            return true;
        }

        public static Task<string> GetResponseByPost(HttpContent formdata, string url)
        {
            return Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = formdata }, HomePage.tockenStr);
        }

        /// <summary>
        /// The same post, waited for on another thread, so a caller on the UI thread reads the
        /// answer at once.
        /// </summary>
        public static string GetPost(HttpContent formdata, string url)
        {
            return Task.Run(() => GetResponseByPost(formdata, url)).Result;
        }

        public static Task<string> GetResponseByGet(string path)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, HomePage.url + path), HomePage.tockenStr);
        }

        private static async Task<string> Send(HttpRequestMessage request, string tocken)
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", tocken);
            var response = await HttpClient.SendAsync(request).ConfigureAwait(false);
            return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        }
    }
}
