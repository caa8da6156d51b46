/*
 * Collects experiments in one MonoBehaviour. Start makes a material from a shader found by name,
 * copies the _diffuse texture from mat onto it and puts it on two copies of package1. The
 * coroutines nod and shake sample the main camera's pitch and yaw each frame and write "nod" or
 * "shake" into fps when the head moves far enough. alpha fades three card renderers, and testt
 * sets the magic animator flag and shows eff.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class test : MonoBehaviour
{
    private Text fps;

    private GvrController controller;

    private Animator ani;
    public GameObject eff;

    public GameObject package1;
    public Material mat;

    void Start()
    {
        var shader = Shader.Find("G-Star-Actor");

        var m1 = new Material(shader);
        m1.SetTexture("_diffuse", mat.GetTexture("_diffuse"));
        var m2 = new Material(shader);
        m2.SetTexture("_diffuse",mat.GetTexture("_diffuse"));

        var t1 = Instantiate(package1);
        var t2 = Instantiate(package1);

        // Both copies share m1, so setting _ambient afterwards reaches both renderers.
        t1.GetComponent<MeshRenderer>().sharedMaterial = m1;
        t2.GetComponent<MeshRenderer>().sharedMaterial = m1;

        m1.SetFloat("_ambient",1);
    }

    void Update()
    {
    }

    private void LateUpdate()
    {
    }

    IEnumerator waitfor()
    {
        // Logs once per frame after rendering ends, and keeps going until the coroutine is
        // stopped.
        while (true)
        {
            yield return new WaitForEndOfFrame();
            Debug.Log("endofframe " + Time.time);
        }
    }

    private void testupdate()
    {
        if (GvrController.ClickButtonDown)
        {
            fps.text = "wait.........";
        }
    }

    private IEnumerator alpha()
    {
        var r1 = gameObject.transform.Find("Card/Card_paibei_01").GetComponent<Renderer>();
        var r2 = gameObject.transform.Find("Card/Card_ui_01").GetComponent<Renderer>();
        var r3 = gameObject.transform.Find("Card/Crad_elements_01").GetComponent<Renderer>();
        var start = Time.time;
        while (true)
        {
            // Opacity falls from 1 to 0 over one second; for example, 0.25 s in gives 0.75. Lerp
            // clamps, so it stays at 0 afterwards while the loop keeps running.
            var f = Mathf.Lerp(1, 0, (Time.time - start)/1);
            r1.material.SetFloat("_OpacityPower", f);
            r2.material.SetFloat("_OpacityPower", f);
            r3.material.SetFloat("_OpacityPower", f);
            yield return 0;
        }
    }

    IEnumerator testt()
    {
        yield return new WaitForSeconds(3);
        // After 3 seconds sets magic for one frame, then clears it while showing eff.
        ani.SetBool(Animator.StringToHash("magic"), true);
        yield return 0;
        eff.SetActive(true);
        ani.SetBool(Animator.StringToHash("magic"), false);
    }

    IEnumerator nod()
    {
        var head = Camera.main.transform;
        List<float> x = new List<float>();
        while (true)
        {
            // Keeps a sliding window of the last 10 pitch samples. Once it is full, each frame
            // checks the spread, then drops the oldest sample and adds the newest.
            if (x.Count >= 10)
            {
                float max = x[0];
                float min = x[0];
                foreach (var j in x)
                {
                    if (j > max)
                    {
                        max = j;
                    }
                    if (j < min)
                    {
                        min = j;
                    }
                }
                // A spread over 20 degrees counts as a nod only when the lowest sample came before
                // the highest. For example, -5 rising to 18 matches, but 18 falling to -5 does
                // not.
                if (max - min > 20)
                {
                    if (x.IndexOf(min) < x.IndexOf(max))
                    {
                        fps.text = "nod";
                    }
                }
                x.RemoveAt(0);
                var t = head.eulerAngles.x;
                // eulerAngles.x lies between 0 and 360, so values above 180 are shifted down to
                // keep angles near zero continuous; 350 becomes -10.
                x.Add(t > 180 ? t - 360 : t);
            }
            else
            {
                var t = head.eulerAngles.x;
                x.Add(t > 180 ? t - 360 : t);
            }
            yield return 0;
        }
    }

    IEnumerator shake()
    {
        var head = Camera.main.transform;
        List<float> y = new List<float>();
        var cz = new List<float>();
        while (true)
        {
            // Works on a window of 30 yaw samples, and z holds the 29 differences between
            // neighbouring samples.
            if (y.Count >= (30))
            {
                float[] z = new float[y.Count - 1];
                for (int t = 0; t < y.Count - 1; t++)
                {
                    var max = Math.Max(y[t], y[t + 1]);
                    var min = Math.Min(y[t], y[t + 1]);
                    // A pair with one value in (270, 360] and the other in [0, 90) is treated as
                    // crossing 0/360, so the difference takes the short way round. For example,
                    // 350 to 10 gives 10 + 360 - 350 = 20, and 10 to 350 gives 350 - 360 - 10 =
                    // -20.
                    if (max <= 360f && max > 270f && min >= 0f && min < 90f)
                    {
                        if (y[t] > y[t + 1])
                        {
                            z[t] = y[t + 1] + 360f - y[t];
                        }
                        else
                        {
                            z[t] = y[t + 1] - 360f - y[t];
                        }
                    }
                    else
                    {
                        z[t] = y[t + 1] - y[t];
                    }
                    
                }
                // Adds up consecutive differences of the same sign into runs stored in cz; zero
                // differences are skipped and do not end a run. For example, z = 5, 6, -4, -3
                // gives runs 11 and -7.
                var f = z[0] > 0f;
                var tmp = 0f;
                for(int t = 0; t < z.Length; t++)
                {
                    if (z[t] > 0f)
                    {
                        if (f)
                        {
                            tmp += z[t];
                        }
                        else
                        {
                            cz.Add(tmp);
                            tmp = z[t];
                        }
                        f = true;
                    }
                    else if(z[t] < 0f)
                    {
                        if (f == false)
                        {
                            tmp += z[t];
                        }
                        else
                        {
                            cz.Add(tmp);
                            tmp = z[t];
                        }
                        f = false;
                    }
                }
                cz.Add(tmp);
                cz.Sort();
                // After sorting, the first entry is the largest turn one way and the last is the
                // largest turn the other way. Both must go beyond 20 degrees for a shake.
                if (cz[0] < -20f && cz[cz.Count - 1] > 20f )
                {
                    fps.text = "shake";
                }
                // cz is reused each frame, so it is emptied before the window slides by one
                // sample.
                cz.Clear();
                y.RemoveAt(0);
                y.Add(head.eulerAngles.y);
            }
            else
            {
                y.Add(head.eulerAngles.y);
            }
            yield return 0;
        }
    }
}
