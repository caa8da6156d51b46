/// <summary>
/// Names floating text font styles: def is 0, then green through white are 1 to 4.
/// </summary>
public enum FloatFont
{
    def = 0,
    green,
    red,
    orange,
    white

}
