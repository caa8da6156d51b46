/*
 * Shows a coin with a label set from userData. The label stays hidden for the first second; after
 * that the coin turns 1 degree a frame about z and the label faces the camera.
 */
using UnityEngine;
using UnityGameFramework.Runtime;

public class RewardsEntity : EntityLogic
{
    private Transform coin;
    private Transform canvas;
    private float start;
    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);

        coin = transform.GetChild(0);
        canvas = transform.GetChild(1);


        // The label's text is userData turned to a string.
        canvas.GetChild(0).GetChild(0).GetComponent<tk2dTextMesh>().text = userData.ToString();
        canvas.gameObject.SetActive(false);
        start = Time.time;
    }
    protected internal override void OnUpdate(float elapseSeconds, float realElapseSeconds)
    {
        base.OnUpdate(elapseSeconds, realElapseSeconds);
        if(Time.time - start < 1)
        {
            return;
        }

        canvas.gameObject.SetActive(true);
        coin.Rotate(new Vector3(0f, 0f, 1f));
        canvas.LookAt(Camera.main.transform);
        // LookAt points the canvas forward axis at the camera. The added 180 degrees of yaw turns
        // its front toward the viewer.
        canvas.eulerAngles = new Vector3(canvas.eulerAngles.x, canvas.eulerAngles.y + 180, canvas.eulerAngles.z);

    }
}
