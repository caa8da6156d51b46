// Stand-in for the Unity engine: WWW, WWWForm and AssetBundle (real HTTP and file fetches, done at construction; EngineHost.HostMap applied).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public partial class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal readonly List<(string name, byte[] data, string file, string mime)> files = new List<(string, byte[], string, string)>();
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string>();
        public void AddField(string name, string value) => fields.Add(new KeyValuePair<string, string>(name, value));
        public void AddField(string name, int value) => AddField(name, value.ToString());
        public void AddBinaryData(string name, byte[] data, string fileName = null, string mimeType = null) => files.Add((name, data, fileName ?? name, mimeType));
        public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
        internal HttpContent Content()
        {
            if (files.Count == 0) return new FormUrlEncodedContent(fields);
            var m = new MultipartFormDataContent();
            foreach (var f in fields) m.Add(new StringContent(f.Value), f.Key);
            foreach (var f in files) m.Add(new ByteArrayContent(f.data), f.name, f.file);
            return m;
        }
    }

    public partial class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        AssetBundle bundle;
        public string url { get; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public float progress => isDone ? 1 : 0;
        public float uploadProgress => isDone ? 1 : 0;
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
        public string text => Encoding.UTF8.GetString(bytes);
        public int bytesDownloaded => bytes.Length;
        public AssetBundle assetBundle => bundle ??= error == null ? new AssetBundle(url, bytes) : null;
        public Texture2D texture => new Texture2D(1, 1) { name = Path.GetFileNameWithoutExtension(url) };
        public AudioClip GetAudioClip(bool threeD = false) => new AudioClip { name = Path.GetFileNameWithoutExtension(url) };

        public WWW(string url) : this(url, (HttpContent)null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.Content(), form.headers) { }
        public WWW(string url, byte[] postData) : this(url, new ByteArrayContent(postData ?? new byte[0]), null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, new ByteArrayContent(postData ?? new byte[0]), headers) { }
        WWW(string url, HttpContent post, Dictionary<string, string> headers)
        {
            this.url = url;
            try { Fetch(post, headers); }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
            isDone = true;
        }

        public static string MapHost(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri u) || !u.Scheme.StartsWith("http")) return url;
            return EngineHost.HostMap.TryGetValue(u.Host + ":" + u.Port, out string to) ? u.Scheme + "://" + to + u.PathAndQuery : url;
        }

        void Fetch(HttpContent post, Dictionary<string, string> headers)
        {
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                var req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, MapHost(url)) { Content = post };
                if (headers != null) foreach (var h in headers) if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using HttpResponseMessage r = client.Send(req);
                bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                foreach (var h in r.Headers.Concat(r.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                responseHeaders["STATUS"] = "HTTP/1.1 " + (int)r.StatusCode + " " + r.ReasonPhrase;
                if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                return;
            }
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            while (path.StartsWith("//")) path = path.Substring(1);
            if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
            path = Uri.UnescapeDataString(path);
            if (!Path.IsPathRooted(path)) path = Path.Combine(EngineHost.ProjectRoot, path);
            if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "Couldn't open file " + path;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);
        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s);
        public void Dispose() { }
    }

    public partial class AssetBundle : Object
    {
        public string url { get; }
        public byte[] bytes { get; }
        public string text => Encoding.UTF8.GetString(bytes);
        public AssetBundle(string url, byte[] bytes) { this.url = url; this.bytes = bytes; name = Path.GetFileName(url); }
        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? new AssetBundle(path, File.ReadAllBytes(path)) : null;
        public static AssetBundle LoadFromMemory(byte[] bytes) => new AssetBundle("memory", bytes);
        public string[] GetAllAssetNames() => text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();
        public bool Contains(string name) => GetAllAssetNames().Contains(name);
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name, Type type) => ViewFile.Placeholder(type, Path.GetFileNameWithoutExtension(name));
        public Object[] LoadAllAssets() => GetAllAssetNames().Select(n => LoadAsset(n)).ToArray();
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
