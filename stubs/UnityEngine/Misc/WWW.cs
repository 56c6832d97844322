// Stand-in for UnityEngine.WWW and WWWForm: an HTTP GET (or, with a form, a POST of its fields) sent to GAME_SERVER_URL (path and
// query kept), or, with no server set, no request at all.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IEngineWait, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        byte[] body = new byte[0];
        string failure;
        volatile bool done;
        Task fetch;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(server))
            {
                failure = "Cannot resolve destination host";
                done = true;
                return;
            }
            fetch = Fetch(server.TrimEnd('/') + PathAndQuery(url), form);
        }

        public string error { get { return done ? failure : null; } }
        public string text
        {
            get
            {
                if (!done) return "";
                byte[] b = body;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        // A coroutine that waits on the request gets it between two frames, however fast the host runs them.
        bool IEngineWait.keepWaiting { get { fetch?.Wait(); return !done; } }
        public void Dispose() { }

        // The part after scheme, host and port ("/a/b.php?x=1"); a URL without a host is taken as a path.
        static string PathAndQuery(string url)
        {
            int scheme = url.IndexOf("://", StringComparison.Ordinal);
            if (scheme < 0) return url.StartsWith("/") ? url : "/" + url;
            int start = scheme + 3, cut = url.Length;
            foreach (char c in "/?#")
            {
                int i = url.IndexOf(c, start);
                if (i >= 0 && i < cut) cut = i;
            }
            string rest = url.Substring(cut);
            return rest.StartsWith("/") ? rest : "/" + rest;
        }

        async Task Fetch(string target, WWWForm form)
        {
            try
            {
                using (HttpResponseMessage response = await (form == null ? client.GetAsync(target)
                    : client.PostAsync(target, new StringContent(form.data, Encoding.UTF8, "application/x-www-form-urlencoded"))).ConfigureAwait(false))
                {
                    body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        failure = (int)response.StatusCode + " " + (response.ReasonPhrase ?? response.StatusCode.ToString());
                }
            }
            catch (Exception e)
            {
                body = new byte[0];
                failure = e.Message;
            }
            finally
            {
                done = true;
            }
        }

        /// <summary>Form-style escaping of UTF-8 text: spaces become '+', other reserved characters %XX.</summary>
        public static string EscapeURL(string s) { return s == null ? null : WebUtility.UrlEncode(s); }
    }

    /// <summary>The fields of a form post, sent form-escaped in the request's body.</summary>
    public class WWWForm
    {
        internal string data = "";

        public void AddField(string fieldName, string value)
        {
            data += (data.Length > 0 ? "&" : "") + WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value);
        }
    }
}
