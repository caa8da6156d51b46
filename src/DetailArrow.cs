using UnityEngine;

/// <summary>
/// Tutorial arrows at home. Each child is one arrow, named after its DetailArrowPosition.
/// </summary>
public class DetailArrow : MonoBehaviour
{
    private static DetailArrow instance;

    public static DetailArrow Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    public void HideALL()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public GameObject GetArrowByPosition(DetailArrowPosition position)
    {
        return transform.Find(position.ToString()).gameObject;
    }
}
