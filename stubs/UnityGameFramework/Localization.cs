// Stand-in for GameFramework's localization: Language and UnityGameFramework's LocalizationComponent (dictionaries read from Assets/Localization).
using System;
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
        public Language Language { get; set; }

        public void LoadDictionary(string dictionaryName, object userData)
        {
            EventComponent eventComponent = GameEntry.GetComponent<EventComponent>();
            try
            {
                // Only checks that the XML parses and keeps none of its entries, unlike
                // UnityGameFramework, which stores the strings for lookup.
                new XmlDocument().Load(Path.Combine(EngineHost.ProjectRoot, "Assets/Localization", Language.ToString(), "Dictionaries", dictionaryName + ".xml"));
            }
            catch (Exception exception)
            {
                Debug.LogWarning(string.Format("Load dictionary '{0}' failure: {1}", dictionaryName, exception.Message));
                eventComponent.Fire(this, new LoadDictionaryFailureEventArgs { DictionaryName = dictionaryName, ErrorMessage = exception.Message, UserData = userData });
                return;
            }
            eventComponent.Fire(this, new LoadDictionarySuccessEventArgs { DictionaryName = dictionaryName, UserData = userData });
        }
    }
}
