/*
 * Enums and constants that give existing event ids, effect types and avatar states other names.
 * Most members are cast from an EventId, eEffectType or AvatarState value, so after an int cast
 * they compare equal to the value they rename. One value can be fired under one enum and matched
 * under another.
 */
using UnityGameFramework.Runtime;

/// <summary>
/// Event ids fired and subscribed under different names: each member holds the value of the EventId member it stands for.
/// </summary>
public enum AMState
{
    Idle = (int)EventId.eIdle,
    Death = (int)EventId.eDeath,
    Hit = (int)EventId.eBruise,
    SkillFinished = (int)EventId.eSkillFinshed,
    /// <summary>
    /// HomingOver carries eCollideData, the same value as eActionEvent.OnCollideData, so both names
    /// match one event.
    /// </summary>
    HomingOver = (int)EventId.eCollideData
}

public enum ATstate
{
    Collide = (int)EventId.eCollide,
    SkillStart = (int)EventId.eSkillStart,
    Dodge = (int)EventId.eDodgeStart
}

public enum BTState
{
    AddAvatarState = (int)EventId.AddAvatarState
}

public enum DStateType
{
    /// <summary>
    /// This value comes from AvatarState rather than EventId, so it compares with state values, not
    /// event ids.
    /// </summary>
    Faint = (int)AvatarState.eFaint
}

public enum eActionEvent
{
    AddAvatarState = (int)EventId.AddAvatarState,
    RemoveAvatarState = (int)EventId.RemoveAvatarState,
    /// <summary>
    /// Bruise, AMState.Hit and DROutfits.AP.Damaged all hold eBruise, so they are interchangeable
    /// after an int cast.
    /// </summary>
    Bruise = (int)EventId.eBruise,
    Collide = (int)EventId.eCollide,
    Dead = (int)EventId.eDeath,
    OnCollideData = (int)EventId.eCollideData,
    OnControllerColliderHit = (int)EventId.eOnControllerColliderHit,
    ReadyCombat = (int)EventId.eReadyCombat,
    StartAction = (int)EventId.eStartAction
}

public enum DataEnums
{
    ReadyCombat = (int)EventId.eReadyCombat,
    StartAction = (int)EventId.eStartAction,
    SkillStart = (int)EventId.eSkillStart,
    DodgeStart = (int)EventId.eDodgeStart
}

public enum DReffectType
{
    skillfront = (int)eEffectType.Skeleton,
    skillnormal = (int)eEffectType.Positon,
    skillfly = (int)eEffectType.Fly
}

public enum GameEventId
{
    SetScore = (int)EventId.eSetScore,
    /// <summary>
    /// RankControl.Close fires a ClickEventArgs built from this value to give pointer input back to
    /// the home panels.
    /// </summary>
    ENABLE_GVR_RAYCASTER = (int)EventId.ENABLE_GVR_RAYCASTER
}

/// <summary>
/// These are plain int constants rather than an enum, so they compare directly with int stage
/// values without a cast.
/// </summary>
public static class OpenCardPackageStageType
{
    public const int Start = 0;
    public const int ShowCardEffectEnd = 1;
}

public static class DROutfits
{
    public enum AP
    {
        AddState = (int)EventId.AddAvatarState,
        RemoveState = (int)EventId.RemoveAvatarState,
        Damaged = (int)EventId.eBruise,
        Death = (int)EventId.eDeath,
        Collide = (int)EventId.eCollide,
        Teleportation = (int)EventId.eTeleportationData
    }

    public enum eff
    {
        /// <summary>
        /// Unlike the other members, this is a literal number rather than a value cast from another
        /// enum.
        /// </summary>
        dragsle = 1001
    }
}
