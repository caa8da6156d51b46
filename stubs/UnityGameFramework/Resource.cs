// Stand-in for UnityGameFramework's resources: ResourceComponent (asset loads from the Assets files, version list and resource updates over HTTP) and its GameFramework types.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GameFramework.Event;
using GameFramework.Resource;
using UnityEngine;

namespace GameFramework.Resource
{
    public enum ResourceMode
    {
        Unspecified,
        Package,
        Updatable,
    }

    public enum CheckVersionListResult
    {
        Actived,
        Updated,
    }

    public enum LoadResourceStatus
    {
        NotExist,
    }

    public delegate void LoadAssetSuccessCallback(string assetName, object asset, float duration, object userData);

    public delegate void LoadAssetFailureCallback(string assetName, LoadResourceStatus status, string errorMessage, object userData);

    public sealed class LoadAssetCallbacks
    {
        /// <summary>
        /// The failure callback is dropped, so a failed load is never reported, unlike
        /// GameFramework, which calls it when a load fails.
        /// </summary>
        public LoadAssetCallbacks(LoadAssetSuccessCallback loadAssetSuccessCallback, LoadAssetFailureCallback loadAssetFailureCallback = null)
        {
            LoadAssetSuccessCallback = loadAssetSuccessCallback;
        }

        public LoadAssetSuccessCallback LoadAssetSuccessCallback { get; }
    }
}

namespace UnityGameFramework.Runtime
{
    // The version list (<UpdatePrefixUri>version.txt, kept as <ReadWritePath>/version.txt): the first line is the
    // internal resource version, each other line "<path relative to the prefix>\t<length>\t<CRC32 as a signed int>".
    public sealed class ResourceComponent : GameFrameworkComponent
    {
        private const string VersionListFileName = "version.txt";
        private readonly List<string[]> m_ResourcesToUpdate = new List<string[]>();

        public ResourceMode ResourceMode = ResourceMode.Package;
        public string UpdatePrefixUri { get; set; }
        public string ReadWritePath => Application.persistentDataPath;

        public void LoadAsset(string assetName, LoadAssetCallbacks loadAssetCallbacks, object userData = null)
        {
            StartCoroutine(LoadAssetLater(assetName, loadAssetCallbacks, userData));
        }

        private IEnumerator LoadAssetLater(string assetName, LoadAssetCallbacks loadAssetCallbacks, object userData)
        {
            yield return null;
            // Loads through ViewFile one frame later and always reports a duration of 0.
            loadAssetCallbacks.LoadAssetSuccessCallback(assetName, ViewFile.LoadAsset(assetName), 0f, userData);
        }

        /// <summary>
        /// Does nothing, where UnityGameFramework hands the asset back to its resource system for
        /// unloading.
        /// </summary>
        public void Recycle(object asset)
        {
        }

        public void InitResources()
        {
            Fire(new ResourceInitCompleteEventArgs());
        }

        public CheckVersionListResult CheckVersionList(int latestInternalResourceVersion)
        {
            string path = Path.Combine(ReadWritePath, VersionListFileName);
            return File.Exists(path) && File.ReadAllLines(path)[0] == latestInternalResourceVersion.ToString() ? CheckVersionListResult.Actived : CheckVersionListResult.Updated;
        }

        public void UpdateVersionList(int versionListLength, int versionListHashCode, int versionListZipLength, int versionListZipHashCode)
        {
            // The zip length and hash are ignored and the uncompressed list is downloaded, while
            // UnityGameFramework fetches a compressed version list and checks those values.
            StartCoroutine(UpdateVersionListAsync(versionListLength, versionListHashCode));
        }

        private IEnumerator UpdateVersionListAsync(int versionListLength, int versionListHashCode)
        {
            WWW www = new WWW(UpdatePrefixUri + VersionListFileName);
            yield return www;
            if (!string.IsNullOrEmpty(www.error) || www.bytes.Length != versionListLength || Crc32(www.bytes) != versionListHashCode)
            {
                Fire(new VersionListUpdateFailureEventArgs());
                yield break;
            }
            Directory.CreateDirectory(ReadWritePath);
            File.WriteAllBytes(Path.Combine(ReadWritePath, VersionListFileName), www.bytes);
            Fire(new VersionListUpdateSuccessEventArgs());
        }

        public void CheckResources()
        {
            m_ResourcesToUpdate.Clear();
            string[] lines = File.ReadAllLines(Path.Combine(ReadWritePath, VersionListFileName));
            for (int i = 1; i < lines.Length; i++)
            {
                string[] resource = lines[i].Split('\t');
                if (resource.Length < 3) continue;
                string path = Path.Combine(ReadWritePath, resource[0]);
                if (!File.Exists(path) || !Matches(File.ReadAllBytes(path), resource)) m_ResourcesToUpdate.Add(resource);
            }
            Fire(new ResourceCheckCompleteEventArgs { UpdateCount = m_ResourcesToUpdate.Count });
        }

        public void UpdateResources()
        {
            StartCoroutine(UpdateResourcesAsync());
        }

        private IEnumerator UpdateResourcesAsync()
        {
            bool allSucceeded = true;
            foreach (string[] resource in m_ResourcesToUpdate.ToArray())
            {
                string downloadPath = Path.Combine(ReadWritePath, resource[0]);
                string downloadUri = UpdatePrefixUri + resource[0];
                Fire(new ResourceUpdateStartEventArgs { DownloadPath = downloadPath, DownloadUri = downloadUri });
                WWW www = new WWW(downloadUri);
                yield return www;
                if (!string.IsNullOrEmpty(www.error) || !Matches(www.bytes, resource))
                {
                    allSucceeded = false;
                    Fire(new ResourceUpdateFailureEventArgs());
                    continue;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(downloadPath));
                File.WriteAllBytes(downloadPath, www.bytes);
                m_ResourcesToUpdate.Remove(resource);
                Fire(new ResourceUpdateChangedEventArgs());
                Fire(new ResourceUpdateSuccessEventArgs());
            }
            if (allSucceeded) Fire(new ResourceUpdateAllCompleteEventArgs());
        }

        private static bool Matches(byte[] bytes, string[] resource)
        {
            return bytes.Length == int.Parse(resource[1]) && Crc32(bytes) == int.Parse(resource[2]);
        }

        private static int Crc32(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return unchecked((int)~crc);
        }

        private void Fire(GameEventArgs e)
        {
            GameEntry.GetComponent<EventComponent>().Fire(this, e);
        }
    }
}
