using GameFramework.Sound;
using UnityEngine;
using UnityGameFramework.Runtime;

/// <summary>
/// Pauses the game when the application is sent to the background, the same way as the pause
/// button of GiveUp: the view closes, the sound mutes and a resume notice appears.
/// </summary>
public class Pause : MonoBehaviour
{
    /// <summary>
    /// Set once the launch procedure has started; before that a pause is ignored.
    /// </summary>
    public static bool isinit;

    void OnApplicationPause(bool pause)
    {
        if (!isinit || !pause)
        {
            return;
        }
        Block.instence.CloseImmediately();
        if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.ChineseSimplified)
        {
            Tip.tip.shoresumetip("游戏已被暂停", "继续");
        }
        else if (GameEntry.GetComponent<LocalizationComponent>().Language == GameFramework.Localization.Language.English)
        {
            Tip.tip.shoresumetip("The game has been paused", "Resume");
        }
        foreach (ISoundGroup soundGroup in GameEntry.GetComponent<SoundComponent>().GetAllSoundGroups())
        {
            soundGroup.Mute = true;
        }
    }
}
