// Stand-in for GameFramework's localization: Language and UnityGameFramework's LocalizationComponent (dictionaries read from Assets/Localization).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using GameFramework.Localization;
using UnityEngine;

namespace GameFramework.Localization
{
    public enum Language
    {
        Unspecified,
        ChineseSimplified,
        English,
        Japanese,
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class LocalizationComponent : GameFrameworkComponent
    {
        private readonly Dictionary<string, string> m_Dictionary = new Dictionary<string, string>();

        public Language Language { get; set; }

        public void LoadDictionary(string dictionaryName, object userData)
        {
            EventComponent eventComponent = GameEntry.GetComponent<EventComponent>();
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(Path.Combine(EngineHost.ProjectRoot, "Assets/Localization", Language.ToString(), "Dictionaries", dictionaryName + ".xml"));
                foreach (XmlElement dictionary in xmlDocument.SelectNodes("Dictionaries/Dictionary"))
                {
                    if (dictionary.GetAttribute("Language") != Language.ToString()) continue;
                    foreach (XmlElement item in dictionary.SelectNodes("String")) m_Dictionary[item.GetAttribute("Key")] = item.GetAttribute("Value");
                }
            }
            catch (Exception exception)
            {
                Debug.LogWarning(string.Format("Load dictionary '{0}' failure: {1}", dictionaryName, exception.Message));
                eventComponent.Fire(this, new LoadDictionaryFailureEventArgs { UserData = userData });
                return;
            }
            eventComponent.Fire(this, new LoadDictionarySuccessEventArgs { DictionaryName = dictionaryName, UserData = userData });
        }

        public string GetString(string key, params object[] args)
        {
            if (!m_Dictionary.TryGetValue(key, out string value)) return string.Format("<NoKey>{0}", key);
            return args.Length == 0 ? value : string.Format(value, args);
        }
    }
}
