// Stand-in for UnityGameFramework's SettingComponent, kept in PlayerPrefs like its default setting helper.
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public sealed class SettingComponent : GameFrameworkComponent
    {
        public string GetString(string settingName) => PlayerPrefs.GetString(settingName);
        public void SetString(string settingName, string value) => PlayerPrefs.SetString(settingName, value);
        public void Save() => PlayerPrefs.Save();
    }
}
