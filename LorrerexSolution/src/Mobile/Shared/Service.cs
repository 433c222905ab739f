using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Lorrerex.Solution.Api.Request;
using Lorrerex.Solution.Api.Response;
using Newtonsoft.Json;

namespace Lorrerex.Solution.Mobile.Shared
{
    /// <summary>
    /// The app's HTTP client. ServerUrl is the API root ending in "/api"; each call goes to
    /// {ServerUrl}/{controller}/{action} and gives back the reply's body as text. The token
    /// travels in the request body.
    /// </summary>
    public class Service
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        public Service() { }

        public Service(string serverUrl)
        {
            ServerUrl = serverUrl;
        }

        public string ServerUrl { get; set; }

        private string Url(string controller, string action)
        {
            return string.Format("{0}/{1}/{2}", ServerUrl?.TrimEnd('/'), controller, action);
        }

        /// <summary>
        /// POSTs the request as JSON.
        /// </summary>
        public async Task<string> GetContent(string controller, string action, object request)
        {
            var body = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
            return await Read(await Client.PostAsync(Url(controller, action), body));
        }

        /// <summary>
        /// GETs with the query string, given as "key=value&amp;...".
        /// </summary>
        public async Task<string> GetContent(string controller, string action, string queryString)
        {
            return await Read(await Client.GetAsync(Url(controller, action) + "?" + queryString));
        }

        public async Task<string> GetContentString(string controller, string action)
        {
            return await Read(await Client.GetAsync(Url(controller, action)));
        }

        /// <summary>
        /// POSTs a multipart form, a file with its "credential" part.
        /// </summary>
        public async Task<string> UploadFoto(string controller, string action, MultipartFormDataContent content)
        {
            return await Read(await Client.PostAsync(Url(controller, action), content));
        }

        public async Task<LanguageResponse> GetLanguageVocabulary(string action, LanguageRequest request)
        {
            return JsonConvert.DeserializeObject<LanguageResponse>(await GetContent("Language", action, request));
        }

        /// <summary>
        /// A reply other than success throws, with the status in its message.
        /// </summary>
        private static async Task<string> Read(HttpResponseMessage response)
        {
            string body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new HttpRequestException(string.Format("{0} {1}", (int)response.StatusCode, response.ReasonPhrase));
            }
            return body;
        }
    }
}
