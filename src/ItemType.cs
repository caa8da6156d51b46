/// <summary>
/// Members are not in value order: card is 1 and cardbag is 2. Values 7 and 8 are unused.
/// </summary>
public enum ItemType
{
    cardbag=2,
    card=1,
    egglv0=3,
    egglv1=4,
    egglv2=5,
    another = 9,
    all = 0,
    pet = 6
}
