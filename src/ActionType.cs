/// <summary>
/// Numbers the kinds of action from 0 to 5, NotAttack first and Collide last.
/// </summary>
public enum ActionType
{
    NotAttack = 0,
    Attack = 1,
    Bruise = 2,
    Shoot= 3,
    Magic=4,
    Collide =5,
}
