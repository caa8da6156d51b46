/// <summary>
/// Sound effect ID
/// <para>音效型 ⇒ 1XXX</para>
/// <para>动画型 ⇒ 11XXX</para>
/// <para>body ⇒ 2XXXX 2(bodyType) XXXX(体位id)</para>
/// <para>skill ⇒ 3XXXX 3(skillType) XXXX(技能id)</para>
/// </summary>

public enum SoundEffect
{
	//音效型 1XXX
	//界面界面
	ui_open = 1001,
	ui_close = 1002,
	click = 1003,
	click_correct = 1004,
	click_cannot = 1005,
	move = 1006,
	item_appear = 1007,
	//获取
	gold_get = 1008,
	item_get = 1009,
	/// <summary>
	/// Ids 1010 and 1011 are skipped; every value is explicit, so gaps and reordering change no id.
	/// </summary>
	item_count = 1012,
	lazer_directing = 1013,
	//骰子
	dice = 3001,
	//开箱子
	cupboard_open = 4001,
	//龟
	turtle_1 = 4002,
	turtle_2 = 4003,
	turtle_3 = 4004,
	//金币不足
	money_spend = 4005,
	petegg_break1 = 4006,
	petegg_break2 = 4007,
	petegg_break3 = 4008,

	petegg_get = 4009,

	package_grab = 4010,
	package_hold = 4011,
	package_open = 4012,

	task_hold = 5001,
	task_return = 5002,
	task_replace = 5003,
	task_complete = 5004,
	badge_input = 5005,
	taskchest_open = 5006,

	/// <summary>
	/// Ids 6001 to 6003 and 6006 to 6007 are not assigned here.
	/// </summary>
	player_match = 6004,
	battle_ready = 6005,
	victory = 6008,
	defeat = 6009,
	rankchest_open = 6010,
	grab_card = 7001,
	card_replace = 7002,
	pet_evolution = 7003,
}
