/// <summary>
/// Names character attributes, numbered 0 to 5 from eSpeed to eNickName.
/// </summary>
public enum CharacterAttr
{
    eSpeed,
    eAttack,
    eMaxHP,
    eMaxMP,
    eID,
    eNickName
}
