using UnityEngine;
using UnityGameFramework.Runtime;

/// <summary>
/// Effect is 0, so a default SoundGroup value falls into Effect.
/// </summary>
public enum SoundGroup
{
	/// <summary>
	/// 音效型
	/// </summary>
	Effect = 0,
	/// <summary>
	/// 宠物类
	/// </summary>
	Pet = 1,
	/// <summary>
	/// 技能类
	/// </summary>
	Skill = 2,
}
