/*
 * Keeps a reference to its own object; FunDosth stores that object in Select only when Select is
 * still empty, and the other handlers do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Hammer : MonoBehaviour
{
    GameObject _hammer;
    public GameObject Select;
    EventSystem es;

    // Use this for initialization
    void Start()
    {
        _hammer = gameObject;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    void OnMouseDown()
    {
    }

    void FunDosth()
    {
        if (Select == null)
        {
            Select = _hammer;
        }
    }

    void OnMouseUpAsButton()
    {
    }
}
