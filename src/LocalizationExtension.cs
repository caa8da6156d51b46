/*
 * Adds an int overload of Get to LocalizationComponent. It reads the row of that id from the
 * UiText_Lan table and picks the column for the current language.
 */
using CALMENO;
using GameFramework.Localization;
using UnityGameFramework.Runtime;

public static class LocalizationExtension
{
    // The UiText_Lan row of that id, in the current language.
    public static string Get(this LocalizationComponent localization, int id)
    {
        DRUiText_Lan dr = GameEntry.GetComponent<DataTableComponent>().GetDataTable<DRUiText_Lan>()[id];
        switch (localization.Language)
        {
            case Language.English:
                return dr.English;
            case Language.Japanese:
                return dr.Japanese;
            // Any other language, Traditional Chinese included, falls back to the Simplified
            // Chinese text.
            default:
                return dr.ChineseSimplified;
        }
    }
}
