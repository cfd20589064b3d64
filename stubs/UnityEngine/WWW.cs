// Stand-in for Unity's WWW and WWWForm: real HTTP requests. Where the setting WWW_SERVER is set
// (for instance http://127.0.0.1:8080), every request goes to that server, with the URL's path and
// query kept, whatever host the script names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

        // The fields as a url-encoded form.
        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")))); }
        }
    }

    public sealed class WWW : CustomYieldInstruction
    {
        /// <summary>
        /// Requests fail with an error after ten seconds, whereas Unity's WWW has no timeout of its
        /// own.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        // Requests not yet shown as done; shown from the frame, in order.
        internal static readonly List<WWW> open = new List<WWW>();

        readonly string method;
        readonly Task<(string text, string error)> request;

        public string url { get; }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, byte[] postData)
        {
            this.url = url;
            method = postData == null ? "GET" : "POST";
            request = Send(Target(url), postData);
            open.Add(this);
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string text { get { return isDone ? request.Result.text : string.Empty; } }
        public string error { get { return isDone ? request.Result.error : null; } }
        public override bool keepWaiting { get { return !isDone; } }

        static string Target(string url)
        {
            string server = Environment.GetEnvironmentVariable("WWW_SERVER");
            if (string.IsNullOrEmpty(server)) return url;
            return server.TrimEnd('/') + new Uri(url).PathAndQuery;
        }

        static async Task<(string, string)> Send(string url, byte[] postData)
        {
            try
            {
                HttpResponseMessage response;
                if (postData == null) response = await client.GetAsync(url);
                else
                {
                    var content = new ByteArrayContent(postData);
                    content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    response = await client.PostAsync(url, content);
                }
                string body = await response.Content.ReadAsStringAsync();
                return response.IsSuccessStatusCode ? (body, null) : (body, (int)response.StatusCode + " " + response.ReasonPhrase);
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException)
            {
                return (string.Empty, e.Message);
            }
        }

        internal static void Report()
        {
            foreach (var www in open.Where(w => w.isDone).ToList())
            {
                open.Remove(www);
                Engine.Output("web: " + www.method + " " + www.url + " -> " + (www.error ?? "ok: " + www.text.Replace("\n", "\\n")));
            }
        }
    }
}
