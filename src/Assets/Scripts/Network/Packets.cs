/*
 * Every struct is laid out in field order with Pack = 4, so a long or ulong sits on a 4-byte
 * boundary rather than 8, and padding appears only after fields smaller than 4 bytes. Nested
 * structs and fixed arrays lie inline. With CharSet.Unicode each ByValTStr string takes 66 bytes
 * and keeps at most 32 characters, because the last slot holds the terminating zero. Each struct
 * is either a whole packet body or a part of one.
 */
using System.Runtime.InteropServices;

// The packet bodies (the ids are in PacketIds.cs) and the wire structs they carry.
// Strings are 33 UTF-16 chars, zero padded; arrays have their fixed length.

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sItemBase
{
	/// <summary>
	/// Four ints: 16 bytes per item, the unit the item arrays below multiply.
	/// </summary>
	public int iType;
	public int iID;
	public int iOpt;
	public int iTimeLimit;	// unix seconds, 0 = none
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sNano
{
	/// <summary>
	/// 12 bytes per entry.
	/// </summary>
	public int iID;
	public int iSkillID;
	public int iStamina;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sPCStyle
{
	/// <summary>
	/// Size 148: 8 for the long, 4 + 4 for the ints, and 66 + 66 for the names.
	/// </summary>
	public long iPC_UID;
	public int iNameCheck;	// 1 ok, 2 rejected
	public int iGender;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)] public string szFirstName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)] public string szLastName;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sPCStyle2
{
	/// <summary>
	/// 12 bytes.
	/// </summary>
	public int iAppearanceFlag;
	public int iTutorialFlag;
	public int iPayzoneFlag;
}

// The player's data in PC_ENTER_SUCC.
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sPCLoadData2CL
{
	/// <summary>
	/// Size 2488: 8 + 13 ints (52) = 60, + 148 for PCStyle = 208, + 12 slots = 220, + 444 bank =
	/// 664, + 192 equip = 856, + 800 + 800 inventories = 2456, + 32 quick items = 2488.
	/// </summary>
	public long iPC_UID;
	public int iLevel;
	public int iHP;
	public int iMaxHP;
	public int iFusionMatter;
	public int iMaxFusionMatter;
	public int iMentor;	// guide 1..4
	public int iClass;	// 1..4
	public int iBatteryW;
	public int iBatteryN;
	public int iX;
	public int iY;
	public int iZ;
	public int iSpecialState;
	/// <summary>
	/// Starts at offset 60.
	/// </summary>
	public sPCStyle PCStyle;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] public int[] aNanoSlots;
	/// <summary>
	/// 37 * 12 = 444 bytes; indexed by nano id, so ids run 1..36.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 37)] public sNano[] aNanoBank;	// by nano id, 0 unused
	/// <summary>
	/// 12 * 16 = 192 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)] public sItemBase[] aEquip;	// [8] = vehicle
	/// <summary>
	/// 50 * 16 = 800 bytes, the same as aQInven.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)] public sItemBase[] aInven;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)] public sItemBase[] aQInven;	// quest items
	/// <summary>
	/// A value of 3 refers to inventory slot 2.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)] public int[] aQuickItem;	// inventory slot + 1, 0 = empty
}

// client -> login server
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2LS_REQ_SHARD_SELECT
{
	/// <summary>
	/// A one-byte body; the shard number must fit in -128..127.
	/// </summary>
	public sbyte ShardNum;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2LS_REQ_CHAR_SELECT
{
	public long iPC_UID;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2LS_REQ_CHAR_DELETE
{
	public long iPC_UID;
}

// client -> FE server
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_ENTER
{
	/// <summary>
	/// 66 bytes; two padding bytes follow, so the long sits at offset 68 and the body is 76 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)] public string szID;
	public long iEnterSerialKey;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_LOADING_COMPLETE
{
	public int iPC_ID;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_EXIT
{
	public int iID;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH
{
	public int iPC_ID;
	public int iSpecialStateFlag;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_COMBAT_BEGIN
{
	public int iPC_ID;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_COMBAT_END
{
	public int iPC_ID;
}

// VEHICLE_ON/OFF carry nothing; the field gives them a size.
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_VEHICLE_ON
{
	public int iPC_ID;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_VEHICLE_OFF
{
	public int iPC_ID;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_NANO_TUNE
{
	/// <summary>
	/// Two shorts, 4 bytes in all; an id above 32767 does not fit.
	/// </summary>
	public short iNanoID;
	public short iTuneID;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_PC_FIRST_USE_FLAG_SET
{
	public int iFlagCode;
}

// The item requests: slot types 0 equipped, 1 inventory, 3 bank.
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_ITEM_MOVE
{
	/// <summary>
	/// Four ints, 16 bytes.
	/// </summary>
	public int iFromSlotType;
	public int iFromSlotNum;
	public int iToSlotType;
	public int iToSlotNum;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_ITEM_USE
{
	public int iSlotNum;	// inventory slot
	public int iUseOpt;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_ITEM_DELETE
{
	public int iSlotType;
	public int iSlotNum;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_CL2FE_REQ_QUICK_USE
{
	public int iQuickSlot;	// 0..7
}

// login server -> client
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_LS2CL_REP_LOGIN_SUCC
{
	/// <summary>
	/// Four ints then a 66-byte string: 82 bytes, padded to 84.
	/// </summary>
	public int iSlotNum;	// last played slot
	public int iCharCount;
	public int iPaymentFlag;
	public int iOpenBetaFlag;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)] public string szID;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_LS2CL_REP_CHAR_INFO
{
	public int iSlot;
	public int iLevel;
	public sPCStyle sPC_Style;
	public sPCStyle2 sPC_Style2;
	public int iX;
	public int iY;
	public int iZ;
	/// <summary>
	/// Its length comes from the Define constant, not a literal, and it starts at offset 180 after
	/// two ints, both styles (148 + 12) and the three coordinates.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)Define.DefineConst.EQUIP_SLOT_NUM)] public sItemBase[] aEquip;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_LS2CL_REP_CHAR_SELECT_FAIL
{
	public int iErrorCode;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_LS2CL_REP_SHARD_SELECT_SUCC
{
	public long iEnterSerialKey;
	/// <summary>
	/// 16 raw bytes at offset 8, so the port sits at 24 and the body is 28 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public byte[] g_FE_ServerIP;	// ASCII, zero padded
	public int g_FE_ServerPort;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_LS2CL_REP_SHARD_SELECT_FAIL
{
	public int iErrorCode;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_LS2CL_REP_CHAR_DELETE_SUCC
{
	public int iSlotNum;
}

// Filled by the client itself for the appearance screen.
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_LS2CL_REP_SAVE_CHAR_NAME_SUCC
{
	public long iPC_UID;
	/// <summary>
	/// One byte at offset 8, then 3 padding bytes: iGender sits at 12, the names at 16 and 82, and
	/// the body is 148 bytes.
	/// </summary>
	public sbyte iSlotNum;
	public int iGender;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)] public string szFirstName;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)] public string szLastName;
}

// FE server -> client
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_FE2CL_REP_PC_ENTER_SUCC
{
	public int iID;	// PC id
	/// <summary>
	/// At offset 4 (its alignment is capped at 4), so uiSvrTime sits at 4 + 2488 = 2492 and the
	/// body is 2500 bytes.
	/// </summary>
	public sPCLoadData2CL PCLoadData2CL;
	public ulong uiSvrTime;
}

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_FE2CL_REP_PC_LOADING_COMPLETE_SUCC
{
	public int iPC_ID;
}

// The one body of GM_REP_PC_NANO_TUNE_SUCC, _FAIL and _SET_TIMELIMIT_FAIL.
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_FE2CL_REP_NANO_TUNE
{
	/// <summary>
	/// Two shorts and an int: 8 bytes.
	/// </summary>
	public short iNanoID;
	public short iTuneID;
	public int iErrorCode;
}

// The items in both slots after a move (a swap when the target held one).
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_FE2CL_REP_ITEM_MOVE_SUCC
{
	public int iFromSlotType;
	public int iFromSlotNum;
	/// <summary>
	/// Each item is 16 bytes, so the body is 8 + 16 + 8 + 16 = 48 bytes.
	/// </summary>
	public sItemBase FromItem;
	public int iToSlotType;
	public int iToSlotNum;
	public sItemBase ToItem;
}

// The one body of REP_ITEM_USE_SUCC and REP_ITEM_DELETE_SUCC: the slot's item after it.
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_FE2CL_REP_ITEM_SLOT
{
	public int iSlotType;
	public int iSlotNum;
	/// <summary>
	/// 8 + 16 = 24 bytes.
	/// </summary>
	public sItemBase Item;
}

// The one body of REP_ITEM_MOVE_FAIL and REP_ITEM_USE_FAIL.
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_FE2CL_REP_ITEM_FAIL
{
	public int iErrorCode;
}

// The one body of REP_PC_VEHICLE_ON_SUCC, _ON_FAIL and _OFF_SUCC: the vehicle ridden (item id), 0 none.
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
public struct sP_FE2CL_REP_PC_VEHICLE
{
	/// <summary>
	/// 8 bytes.
	/// </summary>
	public int iVehicleID;
	public int iErrorCode;
}
