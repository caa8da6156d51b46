/*
 * On Awake, GrassHead gives a Grass component to itself and to each active descendant whose name
 * contains "grass". Each Grass then faces the main camera with its pitch zeroed and marks itself
 * static.
 */
using UnityEngine;

public class Grass : MonoBehaviour
{
    GameObject head = null;
    
   void Start()
    {
        transform.LookAt(Camera.main.transform);
        var euler = transform.eulerAngles;
        euler.x = 0;
        transform.eulerAngles = euler;
        gameObject.isStatic = true;
    }

}

public class GrassHead : MonoBehaviour
{
    private void Awake()
    {
        var childs = gameObject.GetComponentsInChildren<Transform>();
        foreach(var v in childs)
        {
            if(v.gameObject.name.Contains("grass"))
            {
                v.gameObject.GetOrAddComponent<Grass>();
            }
        }
    }
}
