public enum eEffectType
{
	/// <summary>
	/// Only None is explicit; the rest count up from Skeleton at 1 to FlyBack at 6.
	/// </summary>
	None = 0,
	Skeleton,//骨骼动画
	Positon,//模型衣服动画（特效原地
	Fly,//飞行技能
	SkeletonPositon,//骨骼动画一次性播放完
	Rotate,//环绕技能
	FlyBack,//飞回
}
