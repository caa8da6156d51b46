/*
 * Drives a rage meter particle effect. setrage animates one particle layer's UV offset between -1
 * (empty) and 0 (full). It also fades three other layers' start colours in when rage reaches 1 and
 * out when it later drops below 1. Reaching full also calls ShowBigCard on the linked controller,
 * once per fill, so SetController must be called before the meter first fills. Start collects the
 * layer references the coroutines use and sets the meter to empty.
 */
using UnityEngine;
using System.Collections;
using PP;
public class RageController : MonoBehaviour {

    NodeModifierData liu;
    /// <summary>
    /// True from the moment rage fills until an empty fade starts. It stops the full fade and the
    /// card call from repeating on every update at full.
    /// </summary>
    bool afteruse;
    EntityController self;
    PhantomParticle pp;
    DColor[] sanjiao = new DColor[3];

    public void SetController(EntityController self)
    {
        this.self = self;
    }

    // Use this for initialization
    void Start()
    {
        Transform res = this.transform.GetChild(0);
        
            pp = res.GetComponent<PhantomParticle>();
        liu = res.FindChild("ParticleLayer4").GetComponent<PPLayer>().GetModifier(NodeModifierData.EType.UV);
        this.liu.UVStart = new Vector2(0, -1);
        
        for (int i = 0; i < 3; i++)
        {
            sanjiao[i] = res.FindChild("ParticleLayer" + i).GetComponent<PPLayer>().GetInitializer(NodeInitializerData.EType.Color).StartColor;
            Color temp = sanjiao[i].Color1;
            // The colours start fully transparent; only the full fade makes them visible.
            temp.a = 0;
            sanjiao[i].Color1 = temp;
        }
        setrage(0);
        
    }

    public void setrage(float rage)
    {
        // Stopping the running move first means each call starts a fresh 0.2 s tween from the
        // current offset.
        StopCoroutine("move");
        StartCoroutine("move", rage);
        if (rage >= 1)
        {
            if (!afteruse)
            {
                // Set here rather than after the fade's first frame, so a second full value before
                // then does not fire again.
                afteruse = true;
                StartCoroutine(fullorempty(true));
                RageFull();
            }
        }
        else
        {
            if (afteruse)
            {
                StartCoroutine(fullorempty(false));
            }
        }

    }
    public void RageFull()
    {
        self.ShowBigCard();
    }
    IEnumerator move(float rage)
    {
        
        float start = Time.time;
        float startrage = this.liu.UVStart.y;
        // Maps rage 0 to 1 onto offset -1 to 0. Lerp clamps, so rage 1.5 also gives 0. Example:
        // rage 0.25 gives -0.75.
        float endrage = Mathf.Lerp(-1, 0, rage);
        while (Time.time - start <= 0.2f)
        {
            

            this.liu.UVStart = new Vector2(0, Mathf.Lerp(startrage, endrage, (Time.time - start)/0.2f));
            this.pp.InitializeNoMeshRecreate();
            yield return 0;
        }
        // Snaps to the exact end value at the extremes, since the last frame's lerp may stop just
        // short of it.
        if (endrage >= 0)
        {
            this.liu.UVStart = new Vector2(0, 0);
            
        }
        else if (endrage <= -1)
        {
            this.liu.UVStart = new Vector2(0, -1);
        }
        
    }
    IEnumerator fullorempty(bool isfull)
    {
        yield return 0;
        if (isfull)
        {
            float alpha = 0;
            float time = Time.time;
            // Alpha runs on a 0 to 255 scale and is divided by 255 when applied. It reaches 255
            // after 2 seconds; for example, 1 s in gives 127.5, an alpha of 0.5.
            while (alpha < 255)
            {
                
                alpha = Mathf.Lerp(0, 255, (Time.time - time) / 2.0f);
                for (int i = 0; i < sanjiao.Length; i++)
                {
                    Color temp = sanjiao[i].Color1;
                    temp.a = alpha/255;
                    sanjiao[i].Color1 = temp;
                }
                pp.InitializeNoMeshRecreate();
                
                yield return 0;
            }
        }
        else
        {
            float alpha = 255;
            float time = Time.time;
            // Cleared when the fade out starts, so a new full value can trigger the full fade and
            // the card call again at once.
            afteruse = false;
            while (alpha > 0)
            {
                alpha = Mathf.Lerp(255, 0, (Time.time - time) / 2.0f);
                for (int i = 0; i < sanjiao.Length; i++)
                {
                    Color temp = sanjiao[i].Color1;
                    temp.a = alpha/255;
                    sanjiao[i].Color1 = temp;
                }
                Debug.Log(alpha);
                pp.InitializeNoMeshRecreate();
                yield return 0;
            }
        }
    }


    IEnumerator test()
    {
        float t = Time.time;
        float rage = 0;
        while (rage < 1)
        {
            rage = Mathf.Lerp(0, 1, (Time.time - t) / 10);
            this.setrage(rage);
            yield return 0;
        }
        yield return new WaitForSeconds(5);
        t = Time.time;
        while (rage > 0)
        {
            rage = Mathf.Lerp(1, 0, (Time.time - t) / 10);
            this.setrage(rage);
            yield return 0;
        }
    }
}
