/*
 * An entity that places itself from userData and shows a language-specific texture on its first
 * child's material. OnShow starts the texture load, whose callback sets the material, sets the
 * transform and subscribes to scene unload. OnHide unsubscribes and recycles the texture.
 */
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework.Localization;
using GameFramework.Resource;

public class Sign : EntityLogic {
	Texture m_Texture;

	protected internal override void OnShow(object userData)
	{
		base.OnShow(userData);
        Language language = GameEntry.GetComponent<LocalizationComponent>().Language;
        // The texture is applied in the callback, after OnShow has returned.
        GameEntry.GetComponent<ResourceComponent>().LoadAsset("Assets/Model/Sign/" + getTextureName(language) + ".png", new LoadAssetCallbacks((assetName, asset, duration, data) =>
           {
               m_Texture = asset as Texture;
               transform.GetChild(0).GetComponent<MeshRenderer>().material.SetTexture("_diffuse", m_Texture);
           }));

        // userData must be a Vector3 array of at least three entries: position, Euler angles and
        // local scale.
        Vector3[] values = userData as Vector3[];
        transform.position = values[0];
        transform.eulerAngles = values[1];
        transform.localScale = values[2];

        // The sign hides itself when a scene unloads. OnHide removes this handler and gives the
        // texture back, so neither is held twice when the sign is shown again.
        GameEntry.GetComponent<EventComponent>().Subscribe(UnityGameFramework.Runtime.EventId.UnloadSceneSuccess, hide);
    }

    protected internal override void OnHide(object userData)
    {
        base.OnHide(userData);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(UnityGameFramework.Runtime.EventId.UnloadSceneSuccess, hide);
        GameEntry.GetComponent<ResourceComponent>().Recycle(m_Texture);
    }

    void hide(object sender, GameFramework.Event.GameEventArgs arg)
    {
        GameEntry.GetComponent<EntityComponent>().HideEntity(Entity);
    }

    /// <summary>
    /// Gives the number used as the file name: "0.png" for Simplified Chinese, "1.png" for English
    /// and -1 for any other language.
    /// </summary>
    int getTextureName(Language language)
    {
        switch (language)
        {
            case Language.ChineseSimplified:
                return 0;
            case Language.English:
                return 1;
            default:
                return -1;
        }
    }
}
