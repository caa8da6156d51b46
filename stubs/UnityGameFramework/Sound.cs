// Stand-in for UnityGameFramework's sound: SoundComponent, sound groups and PlaySoundParams (every clip is blank, so nothing is heard; a looping sound keeps an AudioSource under its group's object).
using System.Collections.Generic;
using GameFramework.Sound;
using UnityEngine;

namespace GameFramework.Sound
{
    public sealed class PlaySoundParams
    {
        public bool Loop;
        public float VolumeInSoundGroup = 1f;
        public float SpatialBlend;
        public float MaxDistance = 100f;
    }

    public interface ISoundGroup
    {
        bool Mute { get; set; }
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class SoundComponent : GameFrameworkComponent
    {
        private sealed class SoundGroup : ISoundGroup
        {
            public bool Mute { get; set; }
        }

        private readonly Dictionary<string, SoundGroup> m_SoundGroups = new Dictionary<string, SoundGroup>();
        private int m_Serial;

        public bool HasSoundGroup(string soundGroupName) => m_SoundGroups.ContainsKey(soundGroupName);

        /// <summary>
        /// soundAgentHelperCount is ignored, whereas UnityGameFramework creates that many agent
        /// helpers for the group.
        /// </summary>
        public bool AddSoundGroup(string soundGroupName, int soundAgentHelperCount) => m_SoundGroups.TryAdd(soundGroupName, new SoundGroup());

        public ISoundGroup[] GetAllSoundGroups() => new List<SoundGroup>(m_SoundGroups.Values).ToArray();

        /// <summary>
        /// Unlike UnityGameFramework, which plays every sound through an agent, only a looping
        /// sound gets an AudioSource here; bindingEntity is ignored.
        /// </summary>
        public int PlaySound(string soundAssetName, string soundGroupName, PlaySoundParams playSoundParams, Entity bindingEntity = null)
        {
            if (playSoundParams != null && playSoundParams.Loop)
            {
                Transform group = transform.Find(soundGroupName) ?? new GameObject(soundGroupName).transform;
                group.SetParent(transform);
                AudioSource source = new GameObject(System.IO.Path.GetFileName(soundAssetName)).AddComponent<AudioSource>();
                source.transform.SetParent(group);
                source.clip = (AudioClip)ViewFile.LoadAsset(soundAssetName, typeof(AudioClip));
                source.loop = true;
                source.Play();
            }
            return ++m_Serial;
        }

        public void StopAllSounds(string soundGroupName)
        {
            Transform group = transform.Find(soundGroupName);
            for (int i = 0; group != null && i < group.childCount; i++) Destroy(group.GetChild(i).gameObject);
        }
    }
}
