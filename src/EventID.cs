/*
 * Defines event identifiers in the UnityGameFramework.Runtime namespace, starting at 50 and rising
 * by one for each new member.
 */
namespace UnityGameFramework.Runtime {
public enum EventId {

	/// <summary>
	/// Every later member without an explicit value is numbered from this one, so inserting,
	/// removing or reordering any of them shifts the number of every member after it.
	/// </summary>
	GameEventStart = 50,

	/// <summary>
	/// Implicit numbering continues from 50, so this is 51, AddAvatarState is 52 and
	/// RemoveAvatarState is 53.
	/// </summary>
	LuaComponentInitSuccess,

	AddAvatarState,

	RemoveAvatarState,

	//切换界面
	EnterMain,

	EnterBattle,

	EndBattle,
	
	eIdle,

    eReadyCombat,

    // 开始触发动作（Hit）
    eStartAction,

    eBruise,

    eDeath,

    // 技能动作结束
    eSkillFinshed,
    // 技能动作开始
    eSkillStart,

    eDodgeStart,

    // 碰撞检测(使用CollideHit)
    eCollide,
    // 碰撞检测返回数据
    eCollideData,

    // MoveController碰撞到物体返回
    eOnControllerColliderHit,

    eTeleportationData,

    eAfterBattleClick,

    eGetChestId,
    eSetName,
	eOnSetGuides,
	eOnUpdateController,

	eOnEnemyPetChange,
	eSetMP,
	eSetScore,
	
	AwardsDisappear,

	IslandUIClose,

	eCardMove,
	eCardLoss,
	TaskClearingComplete,
	eCountDownFinsh,
	OpenCardPackageStage,
	ProcedureMessageView,
	ProcedureMain,
	TimeOut,
	ClickMainCombatid,
	OnClickbattleend,
	ClickBattleUI,
	ENABLE_GVR_RAYCASTER,
	LoadDataTableSuccess,
	LoadDataTableFailure,
	LoadDictionarySuccess,
	LoadDictionaryFailure,
	LoadSceneSuccess,
	LoadSceneFailure,
	UnloadSceneSuccess,
	ShowEntitySuccess,
	HideEntityComplete,
	WebRequestSuccess,
	WebRequestFailure,
	ResourceInitComplete,
	VersionListUpdateSuccess,
	VersionListUpdateFailure,
	ResourceCheckComplete,
	ResourceUpdateStart,
	ResourceUpdateChanged,
	ResourceUpdateSuccess,
	ResourceUpdateFailure,
	ResourceUpdateAllComplete,
	/// <summary>
	/// These four are aliases that reuse the value of an earlier member, so both names compare
	/// equal and no new number is taken.
	/// </summary>
	OnSetGuides = eOnSetGuides,
	Death = eDeath,
	OnUpdateControllerEvent = eOnUpdateController,
	OnEnemyPetChangeEvent = eOnEnemyPetChange
}
}
