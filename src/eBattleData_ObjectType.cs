/// <summary>
/// Battle object kinds; eInvalid=0 is also the enum's default value.
/// </summary>
public enum eBattleData_ObjectType
{
    eInvalid = 0,
    ePlayer = 1,
    eMonster = 2,
}
