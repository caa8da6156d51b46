/*
 * Shows a mana value from 0 to 10 by shifting the main texture offset of this object's first
 * material. The offset pair comes from a lookup keyed by the value's decimal string. Start caches
 * the materials and fills an array with new local entity ids. CloseALL hides both this object and
 * its sibling cost object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MPController : MonoBehaviour {

    Material MP;
    Material MP2;
    int[] Fei = new int[10];
    /// <summary>
    /// Keys "0" to "10" map to an x,y texture offset; changeMP looks up the exact string it
    /// receives.
    /// </summary>
    Dictionary<string, float[]> dic = new Dictionary<string, float[]> {

        { "0", new float[] { 1.5f,-1.5f} },
        {"1" ,new float[] { 1.25f,-1.5f}},
        {"2" ,new float[] { 1,-1.5f}},
        {"3" ,new float[] { 1.75f,-1.25f}},
        {"4" ,new float[] { 1.5f,-1.25f}},
        {"5" ,new float[] { 1.25f,-1.25f}},
        {"6" ,new float[] { 1f,-1.25f}},
        {"7" ,new float[] { 1.75f,1f}},
        {"8" ,new float[] { 1.5f,1f}},
        {"9" ,new float[] { 1.25f,1f}},
        {"10" ,new float[] { 1,1}},

    };
    Dictionary<string, float[]> dic2 = new Dictionary<string, float[]> {

        { "0", new float[] { 0.5f,-0.5f} },
        {"1" ,new float[] { 0.25f,-0.5f}},
        {"2" ,new float[] { 0,-0.5f}},
        {"3" ,new float[] { 0.75f,-0.25f}},
        {"4" ,new float[] { 0.5f,-0.25f}},
        {"5" ,new float[] { 0.25f,-0.25f}},
        {"6" ,new float[] { 00f,-0.25f}},
        {"7" ,new float[] { 0.75f,0f}},
        {"8" ,new float[] { 0.5f,0}},
        {"9" ,new float[] { 0.25f,0 }},
        {"10" ,new float[] { 0,0}},

    };

    /// <summary>
    /// Positions for the ten cost children, keyed by the loop counter's string in Start.
    /// </summary>
    Dictionary<string, Vector3> MPpos = new Dictionary<string, Vector3> {

        { "0", new Vector3(-0.727f,0.639f,0.41f) },
        {"1" ,new Vector3(-0.62f,0.564f,0.368f)},
        {"2" ,new Vector3(-0.526f,0.673f,0.419f)},
        {"3" ,new Vector3(-0.442f,0.605f,0.444f)},
        {"4" ,new Vector3(-0.304f,0.595f,0.384f)},
        {"5" ,new Vector3(-0.177f,0.723f,0.423f)},
        {"6" ,new Vector3(-0.111f,0.577f,0.419f)},
        {"7" ,new Vector3(0.003f,0.63f,0.416f)},
        {"8" ,new Vector3(0.107f,0.572f,0.38f)},
        {"9" ,new Vector3(0.226f,0.556f,0.363f)},



    };

    /// <summary>
    /// Needs a sibling named gs_wj_cost_0 and a sibling named "cost" with at least ten children.
    /// Transform.FindChild returns null if either is missing, and the chained calls then throw.
    /// </summary>
    void Start () {
        MP = GetComponent<Renderer>().materials[0];
        MP2 = transform.parent.FindChild("gs_wj_cost_0").GetComponent<Renderer>().materials[0];
        for (int i = 0; i < 10; i++)
        {
          
            GameObject todo = transform.parent.FindChild("cost").GetChild(i).gameObject;
            object[] parm = { todo,MPpos[i.ToString()] };
            Fei[i] = LocalEntityId.instence.GetNextLocalEntityId();
        }
 
    }
	
    public void changeMP(string mp)
    {
        
        // Values outside 0..10 leave the texture unchanged; a non-numeric string makes int.Parse
        // throw.
        int number = int.Parse(mp);
        if (number >10||number<0)
        {
            return;
        }
          MP.SetTextureOffset("_MainTex",new Vector2(dic[mp][0],dic[mp][1]));

    }

    int iii;

    /// <summary>
    /// As a coroutine, this steps the display from 0 up to 10 and back down, one step every two
    /// seconds. The second loop decrements before waiting, so it shows 10 again first, and its last
    /// call passes "-1", which changeMP ignores.
    /// </summary>
    IEnumerator test()
    {
 
        while (iii <= 10)
        {
            yield return new WaitForSeconds(2.0f);
            changeMP(iii.ToString());
            iii++;
        }
        while (iii >= 0)
        {
            iii--;
            yield return new WaitForSeconds(2.0f);
            changeMP(iii.ToString());
        }

    }

    public void CloseALL()
    {
        // Hides the sibling cost object first, then this object.
        this.transform.parent.FindChild("gs_wj_cost_0").gameObject.SetActive(false);
        this.gameObject.SetActive(false);
 
    }



}
