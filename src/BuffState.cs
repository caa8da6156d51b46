/// <summary>
/// Declares two enums, each holding a single member with value zero.
/// </summary>
public enum BuffCharacterState
{
    eInvalid = 0,
}

public enum BuffType
{
    eGeneral = 0
}
