/*
 * Stands in for the opposing player. OnShow places it at the battle position opposite the local
 * player, subscribes to controller and enemy-pet events, spawns its card, finds its hand, laser
 * and head bones, and starts idle head turning. Controller events aim the head and laser and, for
 * a well-formed throw message, play the attack, draw the card's face and launch it with
 * EnemyCard.Fly; pet events set the pet the card flies at. OnHide drops both subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityGameFramework.Runtime;
using GameFramework.Event;
using DG.Tweening;

public class EnemyEntity : EntityLogic
{

    /// <summary>
    /// Local Euler angles for the head; botrotate tweens to one of these four at random.
    /// </summary>
    Vector3[] action = { new Vector3(150, -90, 0)
        , new Vector3(135, -125, -22)
        , new Vector3(127, -53, 30)
        , new Vector3(115, -90, 0) };

    private LineRenderer lr;

    public Transform pet { get; private set; }

    public Avatar self { get; private set; }

    private Avatar player;

    private Transform hand;

    private Transform head;

    bool isbot = true;

    public Transform card;

    Animator ani;

    protected internal override void OnShow(object userData)
    {
        base.OnShow(userData);

        GameEntry.GetComponent<EventComponent>().Subscribe(EventId.OnUpdateControllerEvent, OnUpdateController);

        GameEntry.GetComponent<EventComponent>().Subscribe(EventId.OnEnemyPetChangeEvent, OnPetChange);

        player = (Avatar)KBEngine.KBEngineApp.app.player();

        // Index 2 when the local player is in group 1, else index 1; the two yaws below are 180
        // degrees apart.
        transform.position = player.BattlePositions[player.getBattleGroups() == 1 ? 2 : 1];

        transform.rotation = Quaternion.Euler(player.getBattleGroups() == 1 ? Vector3.up * 65 : Vector3.up * -115);

        transform.AddPositionY(-0.4f);

        // The card receives this entity as user data and sets card in its own OnShow, so card is
        // null until then.
        GameEntry.GetComponent<EntityComponent>().ShowEntity<EnemyCard>
            (LocalEntityId.instence.GetNextLocalEntityId(), "Assets/Model/Card/Card01/Kapai.prefab", "Skill", this);

        Transform[] trs = transform.GetComponentsInChildren<Transform>();

        // R_Hand and Laser match by substring and Head_Update exactly; with several matches the
        // last one found wins.
        foreach (Transform t in trs)
        {
            if (t.name.Contains("R_Hand"))
            {
                hand = t;
            }
            if (t.name.Contains("Laser"))
            {
                lr = t.GetComponent<LineRenderer>();
            }
            if (t.name.Equals("Head_Update"))
            {
                head = t;
            }
        }

        ani = GetComponent<Animator>();

        StartCoroutine(botrotate());
    }

    protected internal override void OnHide(object userData)
    {
        base.OnHide(userData);
        GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.OnUpdateControllerEvent, OnUpdateController);

        GameEntry.GetComponent<EventComponent>().Unsubscribe(EventId.OnEnemyPetChangeEvent, OnPetChange);
    }

    private void OnUpdateController(object sender, GameEventArgs e)
    {
        isbot = false;

        self = sender as Avatar;

        OnUpdateControllerEventArgs enemyinfo = e as OnUpdateControllerEventArgs;

        // The event's position is used as a facing direction, not a point.
        head.forward = enemyinfo.position;

        lr.SetPosition(0, lr.transform.position);

        // Draws the laser 3 units straight out from its origin.
        lr.SetPosition(1, lr.transform.position + lr.transform.forward * 3);

        if (enemyinfo.clickstate.Count != 0)
        {
            if (enemyinfo.clickstate[0].ToString().Equals("1"))
            {

            }

            // A throw message holds "2", a type id and an "x,y" bend; any missing or unparsable
            // part returns before anything plays.
            if (enemyinfo.clickstate[0].ToString().Equals("2"))
            {
                if (enemyinfo.clickstate.Count < 3)
                {
                    return;
                }

                int typeid;
                if (!int.TryParse(enemyinfo.clickstate[1].ToString(), out typeid))
                {
                    return;
                }

                string[] dev = enemyinfo.clickstate[2].ToString().Split(',');

                float devX;
                float devY;
                if (dev.Length < 2 || !float.TryParse(dev[0], out devX) || !float.TryParse(dev[1], out devY))
                {
                    return;
                }

                ani.Play("attack");

                card.gameObject.SetActive(true);

                GameEntry.GetComponent<CardResourceComponent>().DrawEnemyCard(typeid, card.gameObject);

                // The card starts 0.4 units ahead of the laser origin and Fly measures its curve
                // from here, so this must come first; pet must already be set by a pet event.
                card.transform.position = lr.transform.position + lr.transform.forward * 0.4f;

                card.GetComponent<EnemyCard>().Fly(new Vector2(devX, devY), typeid);
            }
        }
    }

    private void OnPetChange(object sender, GameEventArgs e)
    {
        OnEnemyPetChangeEventArgs enemyinfo = e as OnEnemyPetChangeEventArgs;

        pet = GameEntry.GetComponent<EntityComponent>().GetEntity(enemyinfo.petid).transform;
    }

    /// <summary>
    /// After 10 seconds, picks one of the four poses every 6 seconds and tweens the head there over
    /// 3 seconds; a repeat pick leaves the head still for that round.
    /// </summary>
    IEnumerator botrotate()
    {
        yield return new WaitForSeconds(10f);

        // Idle turning starts after 10 seconds and stops for good at the first controller input,
        // whenever it arrives.
        if (!isbot)
        {
            yield break;
        }

        int current = -1;

        while (isbot)
        {
            int i = Random.Range(0, 4);

            if (current != i)
            {
                head.DOLocalRotate(action[i], 3f);

                current = i;
            }

            yield return new WaitForSeconds(6f);

        }
    }
}
