/*
 * Runs a level-up notice entity: it fills its text with the skill's name and level, then floats it
 * in front of the camera until it hides itself after two seconds.
 */
using CALMENO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

public class CardLevelUpLogic : EntityLogic
{
    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);
        var info = userData as TSkillInfos;
        var language = GameEntry.GetComponent<LocalizationComponent>().Language;
        if (language== GameFramework.Localization.Language.English)
        {
            // English text is set to a smaller fixed font size of 60.
            GetComponentInChildren<Text>().fontSize = 60;
        }
        GetComponentInChildren<Text>().text = GameEntry.GetComponent<LocalizationComponent>().Get(225).ReplaceArgs(info.GetName(), info.skillLevel);
        StartCoroutine(fade());
    }

    IEnumerator fade()
    {
		float time = 0f;
		while(true)
        {
			yield return null;
			time += Time.deltaTime;
			// Once more than 2 s have passed, the entity is asked to hide on this and every later
			// frame.
			if (time>2f)
            {
				GameEntry.GetComponent<EntityComponent>().HideEntity(Entity);
			}
			var t = Camera.main.transform;
			// The text sits 0.5 units ahead of the camera and rises by 0.05 units per second, for
			// example 0.1 units after 2 s.
			transform.position = t.position + t.forward * 0.5f + t.up* time*0.05f;
			transform.LookAt(t);
			transform.Rotate(Vector3.up * 180);
		}
    }
}
