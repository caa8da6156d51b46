using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the chest rewards shown at home. Its children Money, Meat, Card and Package are the
/// award models; the score chests' ChestControl decides when they rise and go.
/// </summary>
public class GiftAndChest : MonoBehaviour
{
    public static GiftAndChest Instance;

    public readonly Dictionary<string, Award> Awards = new Dictionary<string, Award>();

    ChestControl chest;

    /// <summary>
    /// True while no chest is being opened and no reward is on show.
    /// </summary>
    public bool Idle
    {
        get { return chest.Idle; }
    }

    void Awake()
    {
        Instance = this;
        foreach (var kind in new string[] { "Money", "Meat", "Card", "Package" })
        {
            Awards[kind] = Award.Attach(transform.Find(kind).gameObject);
        }
        chest = FindObjectOfType<ChestControl>();
    }

    /// <summary>
    /// Leaving the room drops a reward display at once.
    /// </summary>
    public void Leave()
    {
        if (!chest.Idle)
        {
            chest.Break();
        }
    }

    /// <summary>
    /// One reward model with its count label.
    /// </summary>
    public class Award : MonoBehaviour
    {
        Text count;
        Vector3 scale;

        /// <summary>
        /// Makes go an award, hidden until it rises.
        /// </summary>
        public static Award Attach(GameObject go)
        {
            Award award = go.AddComponent<Award>();
            award.count = UITools.AddText(go.transform, "count");
            award.scale = go.transform.localScale;
            go.SetActive(false);
            return award;
        }

        /// <summary>
        /// Shows number of item id rising from from to to with the given rotation.
        /// </summary>
        public void Rise(int number, Vector3 from, Vector3 to, Quaternion rotation, int id)
        {
            transform.DOKill(false);
            count.text = "X" + number;
            transform.position = from;
            transform.rotation = rotation;
            transform.localScale = scale;
            gameObject.SetActive(true);
            transform.DOMove(to, 0.5f);
        }

        /// <summary>
        /// Shrinks the award away over time seconds.
        /// </summary>
        public void Stop(float time)
        {
            transform.DOScale(0.01f, time).OnComplete(() =>
            {
                gameObject.SetActive(false);
                transform.localScale = scale;
            });
        }
    }
}
