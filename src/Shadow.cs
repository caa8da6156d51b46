/*
 * Entity logic for a shadow. On init it takes the GameObject passed as user data and attaches its
 * own entity as a child of that object's entity.
 */
using UnityEngine;
using GameFramework;
using GameFramework.Resource;
using GameFramework.Event;
using GameFramework.Localization;
using GameFramework.Sound;
using GameFramework.Scene;
using UnityGameFramework.Runtime;

public class Shadow : EntityLogic {
	GameObject parent;
	protected internal override void OnInit (object userData)
	{
		base.OnInit (userData);
		parent = userData as GameObject;

		GameEntry.GetComponent<EntityComponent> ().AttachEntity (Entity.Id, parent.GetComponent<Entity> ().Id);

	}
}
