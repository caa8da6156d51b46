using GameFramework.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityGameFramework.Runtime;

/// <summary>
/// Clicking the settings object at home switches between Chinese and English: the language is
/// saved in Setting.Language and its dictionary is loaded for the texts shown from then on.
/// </summary>
public class LanguageSettings : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Language language = GameEntry.GetComponent<LocalizationComponent>().Language == Language.English ? Language.ChineseSimplified : Language.English;
        GameEntry.GetComponent<SoundResourceComponent>().PlaySoundEffect(SoundEffect.click);
        GameEntry.GetComponent<SettingComponent>().SetString("Setting.Language", language.ToString());
        GameEntry.GetComponent<SettingComponent>().Save();
        GameEntry.GetComponent<LocalizationComponent>().Language = language;
        GameEntry.GetComponent<LocalizationComponent>().LoadDictionary("Default", this);
    }
}
