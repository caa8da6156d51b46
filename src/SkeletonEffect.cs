/*
 * Attaches an effect to the bone of _self named by _cfg.Skeleton, then plays each configured
 * sound; if no bone matches, it stays where it was but the sounds still play.
 */
using DG.Tweening;
using GameFramework.Event;
using UnityEngine;
using UnityGameFramework.Runtime;

public class SkeletonEffect : EffectBase
{
    public SkeletonEffect()
    {

    }


    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);

        Transform[] trs = _self.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < trs.Length; i++)
        {
            if (trs[i].name == _cfg.Skeleton)
            {
                transform.parent = trs[i];

                transform.forward = _self.transform.forward;

                // The configured rotation is added to the bone-local rotation left by facing
                // _self's forward; offset and scale are then applied in bone space.
                transform.localRotation = Quaternion.Euler(_cfg.Rotation + transform.localRotation.eulerAngles);

                transform.localPosition = _cfg.Deviation;

                transform.localScale = _cfg.Scale;

                break;
            }
        }

        foreach (var item in _cfg.EffectSoundId)
        {
            GameEntry.GetComponent<SoundResourceComponent>().PlaySoundById(item,Entity, SoundGroup.Effect);
        }


    }
}
