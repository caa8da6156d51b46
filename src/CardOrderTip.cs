/*
 * Pops up a short-lived text tip 1.5 units ahead of the camera. It shows an order image for a
 * named property and, for values of 2 or more, a row of extra icons. Each Tip call restarts the 3
 * second hide timer, so repeated tips keep it visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;
using Quaternion = UnityEngine.Quaternion;
using Vector3 = UnityEngine.Vector3;
using System.Text;
using CALMENO;
using FairyGUI;

public class CardOrderTip : MonoBehaviour {
    GRichTextField rtf;

    /// <summary>
    /// Rich-text image tag in which "arg" is replaced with an image URL.
    /// </summary>
    readonly string image = "<img src='arg' height='55' width='55'/>";

    readonly string[] URLs = new string[] { "ui://yl6qm5s5oz09au", "ui://yl6qm5s5oz09at",
        "ui://yl6qm5s5oz09as", "ui://yl6qm5s5oz09ar", "ui://yl6qm5s5oz09aq" };

    private static CardOrderTip instance;

    public static CardOrderTip Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;        
    }

    void Start () {
        rtf = GetComponent<UIPanel>().ui.GetChild("text").asRichTextField;
        UITools.AdjustFormat(rtf, 0.5f, "DFPHaiBaoW12-GB");

        // Starts small and hidden until Tip shows it.
        transform.localScale = 0.003f * Vector3.one;
        gameObject.SetActive(false);
    }


    public void Tip(string name, int value)
    {
        transform.position = Camera.main.transform.position+Camera.main.transform.forward*1.5f;
        transform.rotation = Quaternion.LookRotation(Camera.main.transform.forward);

        formText(name,value);



        gameObject.SetActive(true);
        // Stopping by name cancels an earlier timer, so the tip lasts 3 seconds from the latest
        // call.
        StopCoroutine("display");
        StartCoroutine("display");

    }

    IEnumerator display()
    {
        yield return new WaitForSeconds(3f);

        gameObject.SetActive(false);
    }

    void formText(string name, int i)
    {
        string orderImage = UIPackage.GetItemURL("Config", "o" + name);

        // Values below 2 use localized entry 223 with only the order image. Larger values use
        // entry 222 and add i - 1 icons.
        if (i < 2)
        {
            
            rtf.text = LocalizationExtension.Get(GameEntry.GetComponent<LocalizationComponent>(), 223).ReplaceArgs(image.Replace("arg", orderImage));
        }
        else
        {
            StringBuilder sb = new StringBuilder();

            // Icons run from URLs[i-2] down to URLs[0]. For example, i = 4 appends URLs[2],
            // URLs[1] and URLs[0]. The five URLs cover i up to 6.
            while (i > 1)
            {
                sb.Append(image.Replace("arg", URLs[i-2]));
                i--;
            }

            rtf.text = LocalizationExtension.Get(GameEntry.GetComponent<LocalizationComponent>(), 222).ReplaceArgs(image.Replace("arg", orderImage),sb);

        }
    }
    int getDataRowId(string name)
    {
        switch (name)
        {
            case "Fire":
                return 214;

            case "Wind":
                return 215;

            case "Water":
                return 216;

            case "Thunder":
                return 217;

            case "Soil":
                return 218;

            case "Physics":
                return 219;

            case "Light":
                return 220;

            case "Dark":
                return 221;

            default:
                return -1;
        }
    }
    


}
