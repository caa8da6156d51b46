/// <summary>
/// Skill kinds with explicit values 1–7; zero has no name.
/// </summary>
public enum SkillType
{
    Attack = 1,
    SpellChannel = 2,
    Magic = 3,
    Shoot = 4,
    Collide = 5,
	Teleportation =6,
	firehell =7,
}
