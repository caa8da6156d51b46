/// <summary>
/// Action states with explicit contiguous values 0–20, so every int in that range names a member.
/// </summary>
public enum eActionState
{
    None = 0,   //没有动画
    Idle = 1,
    Attack1 = 2,
    Attack2 = 3,
    Attack3 = 4,
    Attack4 = 5,
    Born = 6,
    Death = 7,
    Defend = 8,
    Dodge = 9,
    Faint = 10,
    Hit = 11,
    Idle2 = 12,
    Magic = 13,
    Repel = 14,
    Run = 15,
    Skill_A = 16,
    Skill_B = 17,
    Skill_C = 18,
    Stand = 19,
    Stand2 = 20,
}
