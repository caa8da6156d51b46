/*
 * A yes/no prompt entity placed at the position and rotation of the GameObject passed as show
 * data. YES hides the no button and the canvas; NO hides the yes button and the canvas.
 */
using UnityEngine;
using UnityGameFramework.Runtime;

public class NodUI : EntityLogic
{
    GameObject no;
    GameObject yes;
    GameObject image;


    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);
        // userData must be a GameObject; otherwise the as-cast yields null and the next line
        // throws.
        GameObject chan = userData as GameObject;

        transform.position = chan.transform.position;
        transform.rotation = chan.transform.rotation;
        no = transform.FindChild("UI_NO").gameObject;
        yes = transform.FindChild("UI_YES").gameObject;
        image = transform.FindChild("Canvas").gameObject;

 }

 
    public void YES() {
        no.SetActive(false);
        image.SetActive(false);
    }

    public void NO()
    {
        yes.SetActive(false);
        image.SetActive(false);
    }


}
