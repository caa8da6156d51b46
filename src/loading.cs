using UnityEngine;

/// <summary>
/// The loading screen of the launch scene; procedures hide it through _loading once the home
/// scene is ready or the server cannot be reached.
/// </summary>
public class loading : MonoBehaviour
{
    public static loading _loading;

    void Awake()
    {
        _loading = this;
    }
}
