/// <summary>
/// Marks a battle side: eInvalid is 0, eLeft is 1 and eRight is 2.
/// </summary>
public enum EBattleGroupType
{
    eInvalid = 0,
    eLeft,
    eRight
}
