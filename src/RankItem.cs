using FairyGUI;
using FairyGUI.Utils;

/// <summary>
/// One row of the rank list: a player's name and score.
/// </summary>
public class RankItem : GComponent
{
    GTextField playerName;
    GTextField score;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
        playerName = GetChild("name").asTextField;
        score = GetChild("score").asTextField;
    }

    public void Show(string name, int playerScore)
    {
        playerName.text = name;
        score.text = playerScore.ToString();
    }
}
