/// <summary>
/// Builds a data-table asset path, so "Quest" gives Assets/DataTables/Quest.txt.
/// </summary>
public static class AssetUtility
{
    public static string GetDataTableAsset(string assetName)
    {
        return "Assets/DataTables/" + assetName + ".txt";
    }
}
