using UnityEngine;

/// <summary>
/// Controller input at home. Pointing and clicking reach the home objects as EventSystem pointer
/// events and the drags follow HandleInput's laser, so nothing is left for this component to do.
/// </summary>
public class ControllerInput_Home : MonoBehaviour
{
}
