// Table ids of TableContainer.
public enum eTDataTable
{
	/// <summary>
	/// These values are ids passed to TableContainer, not positions. Keep them as they are when
	/// adding members.
	/// </summary>
	ClassType = 3,
	Guide = 4,
	Nano = 9,
	Skill = 12,
	Item = 26,
}

// The booster kinds that the inventory's time tracker is asked about.
public enum eINVENTORY_TABTYPE
{
	QUICK_SHORTCUT,
	COMBAT,
	RACING,
}

public enum TEXT_TABLE
{
	TEXT_NANO_UI_EFFECT_OFF = 1,
}

public enum eCHAT_MSG_COLOR
{
	YELLOW = 3,
}

public enum BULLET_TABLE_INDEX
{
	BULLET_TABLE_NARTURE_UPPERDRIVE1 = 1,
	BULLET_TABLE_NARTURE_UPPERDRIVE2 = 2,
}

public enum NANO_TUNE_SKILL_TYPE
{
	SKILL_SLOT0,
	SKILL_SLOT1,
	SKILL_SLOT2,
}

// GlobalManager's keys.
public enum csGameObjectID
{
	kObjectContainer_Bullet,
	kObjectContainer_Npc,
}
