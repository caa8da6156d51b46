using UnityEngine;

/// <summary>
/// The pause state of the game.
/// </summary>
public class Pause : MonoBehaviour
{
    /// <summary>
    /// Set once the launch procedure has started.
    /// </summary>
    public static bool isinit;
}
