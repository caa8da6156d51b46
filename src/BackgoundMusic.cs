/// <summary>
/// Names music tracks; None is an alias of Slience, so both are 0.
/// </summary>
public enum BackgoundMusic
{
    Slience=0,
    None = Slience,
    Home = 1,
    Battle=2,
    BattleClimax=3
}
