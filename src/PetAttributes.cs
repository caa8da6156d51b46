/// <summary>
/// Eight attributes take values 0–7, so Count equals 8.
/// </summary>
public enum PetAttributes
{
	ePhysics, eFire, eWater, eWind, eThunder, eSoil, eLight, eDark, Count,
}
