using UnityEngine;

/// <summary>
/// An empty MonoBehaviour. Attaching it to an object has no effect.
/// </summary>
public class PlatformSetting : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
