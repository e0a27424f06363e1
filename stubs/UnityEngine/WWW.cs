// Stand-in for UnityEngine.WWW (plain, for running the scripts off-device): every request goes to the base in the
// WWW_BASE environment variable (a file:// folder or an http:// server), keeping the url's path and query.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly string url;
        volatile bool done;
        volatile float loaded;
        byte[] data = new byte[0];
        AssetBundle bundle;

        public string error { get; private set; }
        public bool isDone { get { return done; } }
        public float progress { get { return loaded; } }
        public byte[] bytes { get { return data; } }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        /// <summary>
        /// Only the size comes through and the pixels stay blank, where Unity decodes the image.
        /// </summary>
        public Texture2D texture { get { return Texture2D.FromPng(data); } }
        public AudioClip audioClip { get { return AudioClip.FromBytes(Path.GetFileName(url.Split('?')[0]), data); } }
        public AssetBundle assetBundle { get { return bundle ?? (bundle = AssetBundle.FromBytes(data)); } }
        public override bool keepWaiting { get { return !done; } }

        public WWW(string url)
        {
            this.url = url;
            string target = (Environment.GetEnvironmentVariable("WWW_BASE") ?? "http://127.0.0.1:8080").TrimEnd('/') + PathAndQuery(url);
            if (target.StartsWith("file://"))
            {
                string file = Uri.UnescapeDataString(target.Substring(7));
                if (File.Exists(file)) data = File.ReadAllBytes(file);
                else error = "404 Not Found";
                loaded = 1;
                done = true;
            }
            else _ = Fetch(target);
        }

        // What follows the scheme and host; a url without a scheme is taken as http, with or without a leading "//".
        static string PathAndQuery(string url)
        {
            int scheme = url.IndexOf("://");
            string rest = scheme >= 0 ? url.Substring(scheme + 3) : url.TrimStart('/');
            int at = rest.IndexOfAny(new[] { '/', '?' });
            return at < 0 ? "/" : rest[at] == '?' ? "/" + rest.Substring(at) : rest.Substring(at);
        }

        async Task Fetch(string target)
        {
            try
            {
                using HttpResponseMessage response = await client.GetAsync(target, HttpCompletionOption.ResponseHeadersRead, cancel.Token);
                long? total = response.Content.Headers.ContentLength;
                var received = new MemoryStream();
                using (Stream body = await response.Content.ReadAsStreamAsync(cancel.Token))
                {
                    var buffer = new byte[81920];
                    int n;
                    while ((n = await body.ReadAsync(buffer, cancel.Token)) > 0)
                    {
                        received.Write(buffer, 0, n);
                        if (total > 0) loaded = Math.Min(1f, (float)received.Length / total.Value);
                    }
                }
                data = received.ToArray();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
            loaded = 1;
            done = true;
        }

        public void Dispose() { cancel.Cancel(); }
    }
}
