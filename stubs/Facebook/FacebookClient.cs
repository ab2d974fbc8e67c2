// Stand-in for the Facebook C# SDK (not served): only the members LASERTAG calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook
{
    /// <summary>Calls the Graph API over HTTPS and returns the answer as a JToken (usable as dynamic).</summary>
    public class FacebookClient
    {
        private const string GraphUrl = "https://graph.facebook.com/";
        private static readonly HttpClient Http = new HttpClient();

        public string AccessToken { get; set; }

        public async Task<object> GetTaskAsync(string path, object parameters = null)
        {
            var values = WithToken(ToDictionary(parameters));
            var query = string.Join("&", values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(ToText(p.Value))));
            var url = BuildUrl(path);
            if (query.Length > 0)
            {
                url += (url.Contains("?") ? "&" : "?") + query;
            }
            using (var response = await Http.GetAsync(url).ConfigureAwait(false))
            {
                return await ReadAsync(response).ConfigureAwait(false);
            }
        }

        public async Task<object> PostTaskAsync(string path, object parameters)
        {
            using (var content = new MultipartFormDataContent())
            {
                foreach (var pair in WithToken(ToDictionary(parameters)))
                {
                    if (pair.Value is FacebookMediaStream media)
                    {
                        var stream = media.GetValue();
                        var buffer = new System.IO.MemoryStream();
                        stream.CopyTo(buffer);
                        var part = new ByteArrayContent(buffer.ToArray());
                        part.Headers.ContentType = new MediaTypeHeaderValue(media.ContentType);
                        content.Add(part, pair.Key, media.FileName);
                    }
                    else
                    {
                        content.Add(new StringContent(ToText(pair.Value), Encoding.UTF8), pair.Key);
                    }
                }
                using (var response = await Http.PostAsync(BuildUrl(path), content).ConfigureAwait(false))
                {
                    return await ReadAsync(response).ConfigureAwait(false);
                }
            }
        }

        private static string BuildUrl(string path)
        {
            return GraphUrl + (path ?? string.Empty).TrimStart('/');
        }

        private Dictionary<string, object> WithToken(Dictionary<string, object> values)
        {
            if (!values.ContainsKey("access_token") && !string.IsNullOrEmpty(AccessToken))
            {
                values["access_token"] = AccessToken;
            }
            return values;
        }

        private static Dictionary<string, object> ToDictionary(object parameters)
        {
            var result = new Dictionary<string, object>();
            if (parameters is IDictionary<string, object> dictionary)
            {
                foreach (var pair in dictionary)
                {
                    result[pair.Key] = pair.Value;
                }
            }
            else if (parameters != null)
            {
                foreach (var property in parameters.GetType().GetProperties())
                {
                    if (property.CanRead && property.GetIndexParameters().Length == 0)
                    {
                        result[property.Name] = property.GetValue(parameters, null);
                    }
                }
            }
            foreach (var key in result.Where(p => p.Value == null).Select(p => p.Key).ToList())
            {
                result.Remove(key);
            }
            return result;
        }

        private static string ToText(object value)
        {
            switch (value)
            {
                case string text:
                    return text;
                default:
                    return JsonConvert.SerializeObject(value);
            }
        }

        private static async Task<object> ReadAsync(HttpResponseMessage response)
        {
            var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            JToken json = null;
            try
            {
                json = string.IsNullOrWhiteSpace(body) ? null : JToken.Parse(body);
            }
            catch (JsonReaderException) when (!response.IsSuccessStatusCode)
            {
                json = null;
            }
            if (json is JObject obj && obj["error"] is JObject error)
            {
                // An error object in the answer becomes a plain Exception carrying only its
                // message here, whereas the Facebook C# SDK throws its FacebookApiException types,
                // such as FacebookOAuthException for OAuth errors.
                throw new Exception((string)error["message"] ?? response.ReasonPhrase);
            }
            if (!response.IsSuccessStatusCode)
            {
                throw new Exception(response.ReasonPhrase ?? ((int)response.StatusCode).ToString(CultureInfo.InvariantCulture));
            }
            return json;
        }
    }

    /// <summary>A file part for a multipart Graph API post.</summary>
    public class FacebookMediaStream : IDisposable
    {
        private System.IO.Stream _value;

        public string ContentType { get; set; }

        public string FileName { get; set; }

        public FacebookMediaStream SetValue(System.IO.Stream value)
        {
            _value = value;
            return this;
        }

        public System.IO.Stream GetValue()
        {
            return _value;
        }

        public void Dispose()
        {
            _value?.Dispose();
            _value = null;
        }
    }
}
