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
        public void AddField(string name, string value) => fields.Add(new KeyValuePair<string, string>(name, value));
    }

    public partial class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        AssetBundle bundle;
        public string url { get; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public string text => Encoding.UTF8.GetString(bytes);
        public AssetBundle assetBundle => bundle ??= error == null ? new AssetBundle(url, bytes) : null;

        public WWW(string url) : this(url, (HttpContent)null) { }
        public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.fields)) { }
        WWW(string url, HttpContent post)
        {
            this.url = url;
            // The whole download or file read finishes inside the constructor, unlike Unity, where
            // WWW loads in the background and the caller has to wait for isDone.
            try { Fetch(post); }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
        }

        void Fetch(HttpContent post)
        {
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri u) && u.Scheme.StartsWith("http"))
            {
                string to = EngineHost.HostMap.TryGetValue(u.Host + ":" + u.Port, out string mapped) ? u.Scheme + "://" + mapped + u.PathAndQuery : url;
                using HttpResponseMessage r = client.Send(new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, to) { Content = post });
                bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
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

        public void Dispose() { }
    }

    // A bundle file is plain text: one asset name a line; each asset loads as a blank placeholder of the asked-for type.
    public partial class AssetBundle : Object
    {
        public byte[] bytes { get; }
        public string text => Encoding.UTF8.GetString(bytes);
        public AssetBundle(string url, byte[] bytes) { this.bytes = bytes; name = Path.GetFileName(url); }
        public string[] GetAllAssetNames() => text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();
        /// <summary>
        /// Any name, listed in the bundle or not, gives a blank placeholder, unlike Unity, where
        /// LoadAsset returns null for an asset the bundle does not hold.
        /// </summary>
        public T LoadAsset<T>(string name) where T : Object => (T)ViewFile.Placeholder(typeof(T), Path.GetFileNameWithoutExtension(name));
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
