// Stand-in for VkNet (not served): only the members the Social app calls.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace VkNet.Model
{
    /// <summary>Posts one VK API method form-encoded and returns its "response" part.</summary>
    internal class VkRequester
    {
        private const string ApiUrl = "https://api.vk.com/method/";
        private const string ApiVersion = "5.131";
        private static readonly HttpClient Http = new HttpClient();

        public string AccessToken { get; set; }

        public JToken Call(string method, IDictionary<string, string> parameters = null)
        {
            return CallAsync(method, parameters).GetAwaiter().GetResult();
        }

        public async Task<JToken> CallAsync(string method, IDictionary<string, string> parameters = null)
        {
            var form = new Dictionary<string, string>();
            if (parameters != null)
            {
                foreach (var pair in parameters)
                {
                    if (pair.Value != null)
                    {
                        form[pair.Key] = pair.Value;
                    }
                }
            }
            form["access_token"] = AccessToken ?? string.Empty;
            form["v"] = ApiVersion;

            using (var content = new FormUrlEncodedContent(form))
            using (var answer = await Http.PostAsync(ApiUrl + method, content).ConfigureAwait(false))
            {
                var body = await answer.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!answer.IsSuccessStatusCode)
                {
                    throw new Exception(method + ": " + (answer.ReasonPhrase ?? ((int)answer.StatusCode).ToString()));
                }
                var json = JObject.Parse(body);
                if (json["error"] is JObject error)
                {
                    // An API error becomes a plain Exception carrying error_msg here, whereas
                    // VkNet throws its VkApiException types, chosen by the error code.
                    throw new Exception((string)error["error_msg"] ?? method + " failed");
                }
                return json["response"];
            }
        }

        /// <summary>Parses an upload server's JSON answer, throwing its "error" if it has one.</summary>
        public static JObject ParseUpload(string uploadAnswer)
        {
            var json = JObject.Parse(uploadAnswer);
            var error = json["error"];
            if (error != null)
            {
                throw new Exception(error.ToString());
            }
            return json;
        }
    }
}
