// Stand-in for UnityEngine's WWW and WWWForm (engine not available here): real HTTP through System.Net.Http, local files read directly; plus Network.MapUrl, the one host mapping used by every stand-in network layer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Not a Unity member: maps the game's fixed hosts/IPs to this machine. Rules come from the file named by the env var
    // GAME_HOSTS_MAP, else hosts.map in Engine.ResourcesRoot; one rule per line, "from to" ('#' starts a comment), e.g.
    //   203.0.113.10        127.0.0.1:8080
    //   http://cdn.example  http://127.0.0.1:8081/cdn
    // "from" matching a URL's host or host:port replaces that part; otherwise a "from" the URL starts with is replaced.
    // Strings without a scheme ("host:port") are matched the same way. Tests add rules with AddMapping.
    public static class Network
    {
        private static List<KeyValuePair<string, string>> rules;

        public static void AddMapping(string from, string to) { Rules.Insert(0, new KeyValuePair<string, string>(from, to)); }
        public static void ClearMappings() { rules = new List<KeyValuePair<string, string>>(); }

        private static List<KeyValuePair<string, string>> Rules
        {
            get
            {
                if (rules != null) return rules;
                rules = new List<KeyValuePair<string, string>>();
                var file = Environment.GetEnvironmentVariable("GAME_HOSTS_MAP");
                if (string.IsNullOrEmpty(file)) file = Path.Combine(Engine.ResourcesRoot, "hosts.map");
                if (File.Exists(file))
                    foreach (var raw in File.ReadAllLines(file))
                    {
                        var line = raw.Split('#')[0].Trim();
                        var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length == 2) rules.Add(new KeyValuePair<string, string>(parts[0], parts[1]));
                    }
                return rules;
            }
        }

        public static string MapUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return url;
            int s = url.IndexOf("://", StringComparison.Ordinal);
            int start = s >= 0 ? s + 3 : 0;
            int end = url.IndexOfAny(new[] { '/', '?', '#' }, start);
            if (end < 0) end = url.Length;
            string authority = url.Substring(start, end - start);
            int colon = authority.LastIndexOf(':');
            string host = colon >= 0 ? authority.Substring(0, colon) : authority;
            foreach (var r in Rules)
            {
                if (r.Key == authority) return url.Substring(0, start) + r.Value + url.Substring(end);
                if (r.Key == host) return url.Substring(0, start) + r.Value + (r.Value.Contains(":") ? "" : authority.Substring(host.Length)) + url.Substring(end);
            }
            foreach (var r in Rules)
                if (r.Key.Contains("://") && url.StartsWith(r.Key, StringComparison.Ordinal)) return r.Value + url.Substring(r.Key.Length);
            return url;
        }
    }

    public class WWWForm
    {
        private readonly StringBuilder body = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (body.Length > 0) body.Append('&');
            body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    // isDone is set from the worker thread (callers may poll it in a loop); a coroutine yielding a WWW waits until it is done.
    public class WWW : IDisposable
    {
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private volatile bool _done;
        private byte[] _bytes;
        private string _error, _text;
        private Texture2D _texture;

        public string url { get; private set; }

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null) { }

        public WWW(string url, byte[] postData)
        {
            this.url = url;
            string mapped = Network.MapUrl(url);
            if (mapped.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || mapped.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                Task.Run(() => Fetch(mapped, postData));
            else
                ReadFile(mapped.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? mapped.Substring(7) : mapped);
        }

        private void ReadFile(string path)
        {
            try { _bytes = File.ReadAllBytes(path); }
            catch (Exception e) { _error = "Couldn't open file " + path + ": " + e.Message; }
            _done = true;
        }

        private async Task Fetch(string target, byte[] postData)
        {
            try
            {
                HttpResponseMessage resp;
                if (postData != null)
                {
                    var content = new ByteArrayContent(postData);
                    content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    resp = await http.PostAsync(target, content).ConfigureAwait(false);
                }
                else resp = await http.GetAsync(target).ConfigureAwait(false);
                _bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!resp.IsSuccessStatusCode) _error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e) { _error = e.InnerException != null ? e.InnerException.Message : e.Message; _bytes = new byte[0]; }
            _done = true;
        }

        public bool isDone { get { return _done; } }
        public float progress { get { return _done ? 1f : 0f; } }
        public string error { get { return _done ? _error : null; } }
        public byte[] bytes { get { return _done ? _bytes ?? new byte[0] : new byte[0]; } }
        public string text { get { return _done ? (_text ?? (_text = Encoding.UTF8.GetString(bytes))) : ""; } }

        public Texture2D texture
        {
            get
            {
                if (_texture == null)
                {
                    _texture = new Texture2D(2, 2);
                    if (_done) _texture.LoadImage(bytes);
                }
                return _texture;
            }
        }

        public void Dispose() { }
    }
}
