/*
 * Event argument classes for battle and home views, each fired through the event component and
 * routed by its Id. Most take their Id from an EventId member, while OnSetScoreEventArgs goes
 * through GameEventId. Constructors store their payload in properties with private setters, so the
 * data cannot change after the event is built.
 */
using System.Collections.Generic;
using GameFramework.Event;
using UnityEngine;
using UnityGameFramework.Runtime;

public class ReadyCombatEventArgs : GameEventArgs
{
    /// <summary>
    /// This static copy of the id lets handlers subscribe with ReadyCombatEventArgs.EventId without
    /// an instance, and Id returns it cast to int.
    /// </summary>
    public static readonly EventId EventId = EventId.eReadyCombat;
    public override int Id { get { return (int)EventId; } }
    public ReadyCombatEventArgs(int id) { ID = id; }
    public int ID { get; private set; }
}

public class StartActionEventArgs : GameEventArgs
{
    public static readonly EventId EventId = EventId.eStartAction;
    public override int Id { get { return (int)EventId; } }
    public StartActionEventArgs(int id) { ID = id; }
    public int ID { get; private set; }
}

public class SkillStartEventArgs : GameEventArgs
{
    public static readonly EventId EventId = EventId.eSkillStart;
    public override int Id { get { return (int)EventId; } }
    public int skillid { get; private set; }
}

public class DodgeStartEventArgs : GameEventArgs
{
    public static readonly EventId EventId = EventId.eDodgeStart;
    public override int Id { get { return (int)EventId; } }
}

public class DeathEventArgs : GameEventArgs
{
    /// <summary>
    /// This uses EventId.Death, not eDeath, which is the value the AMState.Death and
    /// eActionEvent.Dead members carry.
    /// </summary>
    public static readonly EventId EventId = EventId.Death;
    public override int Id { get { return (int)EventId; } }
    public DeathEventArgs(int id) { ID = id; }
    public int ID { get; private set; }
}

public class CardMoveEventArgs : GameEventArgs
{
    public static readonly EventId EventId = EventId.eCardMove;
    public override int Id { get { return (int)EventId; } }
    public CardMoveEventArgs(int index) { this.index = index; }
    public int index { get; private set; }
}

public class OnSetMpEventArgs : GameEventArgs
{
    public static readonly EventId EventId = EventId.eSetMP;
    public override int Id { get { return (int)EventId; } }
    public OnSetMpEventArgs(int mp) { this.mp = mp; }
    public int mp { get; private set; }
}

public class OnEnemyPetChangeEventArgs : GameEventArgs
{
    /// <summary>
    /// Unlike the classes above, the id lives only in this override, with no static field to
    /// subscribe by.
    /// </summary>
    public override int Id { get { return (int)EventId.OnEnemyPetChangeEvent; } }
    public OnEnemyPetChangeEventArgs(int petid) { this.petid = petid; }
    public int petid { get; private set; }
}

public class OnUpdateControllerEventArgs : GameEventArgs
{
    public override int Id { get { return (int)EventId.OnUpdateControllerEvent; } }
    public Vector3 position { get; private set; }
    public List<object> clickstate { get; private set; }
}

public class OnSetGuidesEventArgs : GameEventArgs
{
    public override int Id { get { return (int)EventId.OnSetGuides; } }
    /// <summary>
    /// The list reference is kept as given; Avatar.set_guides passes a newly converted list on each
    /// change, so earlier events keep their own lists.
    /// </summary>
    public OnSetGuidesEventArgs(List<int> guides) { this.guides = guides; }
    public List<int> guides { get; private set; }
}

public class OnSetScoreEventArgs : GameEventArgs
{
    /// <summary>
    /// GameEventId.SetScore is defined as EventId.eSetScore, so this fires under that value.
    /// </summary>
    public override int Id { get { return (int)GameEventId.SetScore; } }
    public OnSetScoreEventArgs(int score) { this.score = score; }
    public int score { get; private set; }
}

public class EndBattleEventArgs : GameEventArgs
{
    public override int Id { get { return (int)EventId.EndBattle; } }
    /// <summary>
    /// Avatar.onBattleEnd passes win == 1, so any other win code from the server arrives here as a
    /// loss.
    /// </summary>
    public EndBattleEventArgs(bool iswin) { this.iswin = iswin; }
    public bool iswin { get; private set; }
}

public class AwardsDisappearEventArgs : GameEventArgs
{
    /// <summary>
    /// This class carries no data, so the event id alone tells handlers what happened.
    /// </summary>
    public override int Id { get { return (int)EventId.AwardsDisappear; } }
}

public class IslandUICloseEventArgs : GameEventArgs
{
    public override int Id { get { return (int)EventId.IslandUIClose; } }
}
