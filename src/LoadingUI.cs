/*
 * Holds inspector-assigned references to a loading screen's progress text, slider and image.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingUI : MonoBehaviour
{
    public Text ProgressTxt;
    public Slider ProgressImage;
    public RawImage Image;
}
