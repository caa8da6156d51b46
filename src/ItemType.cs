/// <summary>
/// Members are not in value order: card is 1 and cardbag is 2. Values 6 to 8 are unused.
/// </summary>
public enum ItemType
{
    cardbag=2,
    card=1,
    egglv0=3,
    egglv1=4,
    eeglv2=5,
    another = 9
}
