public enum AvatarState
{
    /// <summary>
    /// None is 0, so a default-initialized AvatarState reads as None.
    /// </summary>
    None = 0,
    /// <summary>
    /// 昏迷
    /// </summary>
    eFaint = 1002,
}
