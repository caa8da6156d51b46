/// <summary>
/// 游戏使用的 shader 类型
/// </summary>
public enum ShaderType
{
	/// <summary>
	/// Values are implicit: G_Star_Actor is 0, G_Star_Actor_Alpha is 1.
	/// </summary>
	G_Star_Actor,
	G_Star_Actor_Alpha
}
