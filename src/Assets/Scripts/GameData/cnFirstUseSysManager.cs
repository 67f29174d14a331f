/*
 * Records which first-use hints the player has seen as bits in two static 64-bit sets. The first
 * time a condition is met, it asks for the hint and reports the flag to the server. CheckCondition
 * is the entry point and consults GetCheckCondition. It sets the bit before sending, so later
 * calls for the same condition return without acting. Conditions 1 to 64 use iFirstUseFlag1, and
 * 65 and above use iFirstUseFlag2.
 */
using UnityEngine;
using System.Runtime.InteropServices;


public class cnFirstUseSysManager : MonoBehaviour
{
    /// <summary>
    /// Values are the flag codes sent to the server and the bit positions: code n up to 64 is bit n
    /// - 1 of the first set, and code n above 64 is bit n - 65 of the second.
    /// </summary>
    public enum eConditon
    {
        None = 0,   // don't use!

        NanoStamina = 1,
        OpenInventory = 2,
        UseInventory = 3,
        Armor = 4,
        Weapons = 5,
        Accessories = 6,
        TuningItems = 7,
        Crates = 8,
        EPRaces = 9,
        Gumball = 10,
        Email = 11,
        EPWarp = 12,
        Fatigue = 13,
        PassiveNanoSkill = 14,
        Map = 15,
        ABC = 16,
        CorruptionAttack = 17,
        EruptionAttack = 18,
        NanoPotions = 19,
        WeaponBoosts = 20,
        EquipNano = 21,
        TuneNano = 22,
        ChoosePower = 23,
        Vendor = 24,
        CocoEgg = 25,
        Taros = 26,
        WarpRoutes = 27,
        Fliers = 28,
        Resurrect = 29,
        Bank = 30,
        Emote = 31,
        MenuChat = 32,
        BuddyWarp = 33,
        Trade = 34,
        InviteTrade = 35,
        InviteGroup = 36,
        InviteBuddy = 37,
        IgnorePlayer = 38,
        NanoCollection = 39,
        NanoBook = 40,
        Shotgun = 41,
        Rocket = 42,
        Grenade = 43,
        GuideChanger = 44,
        SecondWeapon = 45,
        Welcome = 46,
        LairWarp = 47,
        GroupMobs = 48,
        RecallPower = 49,
        FreedomSelf = 50,
        RevivePower = 51,
        GuardPower = 52,
        AntidotePower = 53,
        Rifle = 54,
        Pistol = 55,
        Melee = 56,
        InfectedPatch = 57,
        RecallMarker = 58,
        MonsterStunAttacks = 59,
        MonsterBoostDrainAttacks = 60,
        MonsterPotionDrainAttacks = 61,
        WeaponsSwitching = 62,
        ActivateMissions = 63,
        WaypointUpAndDown = 64,
        // second first used flag vars -> long variable overflow, 64 max
        VehicleVendor = 65,
        Egger = 66,
        Combining = 67,
        MysteryEgg = 68,
        VehicleItem = 69,
        InteractingVehicle = 70,
        VehicleExpiration = 71,
        MountingVehicle = 72,
        Improvement = 73,
        CashShop = 74,
        StyleArmorAndWeapons = 75,
        PrototypeArmorAndWeapons = 76,
        FMBooster = 77,
        QuesterBooster = 78,
        InfectedZoneRacerBooster = 79,
        FusionHunterBooster = 80,
        SuperBooster = 81,
        Containers = 82,
        Containers_ALT = 83,
        /// <summary>
        /// Exclusive upper bound checked in CheckCondition, so valid codes run from 1 to 83.
        /// </summary>
        Max = 84,
    }

    /// <summary>
    /// Bits for codes 1 to 64; static, so every caller shares them.
    /// </summary>
    public static long iFirstUseFlag1;
    /// <summary>
    /// Bits for codes 65 to 83.
    /// </summary>
    public static long iFirstUseFlag2;

    public static void CheckCondition(int iCond)
    {
        // No hint during the tutorial or when game hints are off; nothing is recorded either, so
        // the hint can still appear later.
        if (cntutorialscript.bTutorial)
            return;

        if (cnOption.displayOption.bGameHint == false)
            return;

        cnEvent evnt = new cnEvent();
        // Codes outside 1..83 are ignored.
        if ((iCond > 0) && (iCond < (int)eConditon.Max))
        {
            // Check tooltip history
            if (GetCheckCondition(iCond) == false)
            {
                // First time occurance!
                if (iCond <= 64)
				{
					// Asks for the hint message first, then marks the bit locally, then sends the
					// flag code to the server in a CL2FE_REQ_PC_FIRST_USE_FLAG_SET packet.
					evnt.Clear(); evnt = new cnEvent((int)Define.EVENT_TYPE.SHARED, (int)Define_Lib.EVENT.SHARED_GET_FIRST_USE_MSG); evnt[0] = iCond;
					cnEvent.SendEvent(evnt);
					// Code 62 gives 1L << 61; code 64 gives 1L << 63, the sign bit.
					long lCond = 1L << (iCond - 1);
	                iFirstUseFlag1 |= lCond;
					evnt.Clear(); evnt = new cnEvent((int)EVENT_TYPE.NET_SEND, 2);	// Net
					sP_CL2FE_REQ_PC_FIRST_USE_FLAG_SET Data = new sP_CL2FE_REQ_PC_FIRST_USE_FLAG_SET();
					Data.iFlagCode = iCond;
					csSocketData Packet = new csSocketData();
					Packet.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_FIRST_USE_FLAG_SET)), (uint)PACKET_ID.CL2FE_REQ_PC_FIRST_USE_FLAG_SET);
					Packet.SetStruct(Data);
					evnt[0] = Packet;
					cnEvent.SendEvent(evnt);
				}
				else
				{
					evnt.Clear(); evnt = new cnEvent((int)Define.EVENT_TYPE.SHARED, (int)Define_Lib.EVENT.SHARED_GET_FIRST_USE_MSG); evnt[0] = iCond;
					cnEvent.SendEvent(evnt);
					// Code 70 gives 1L << 5 in the second set; code 83 gives 1L << 18.
					long lCond = 1L << ((iCond - 64) - 1);
	                iFirstUseFlag2 |= lCond;
					evnt.Clear(); evnt = new cnEvent((int)EVENT_TYPE.NET_SEND, 2);	// Net
					sP_CL2FE_REQ_PC_FIRST_USE_FLAG_SET Data = new sP_CL2FE_REQ_PC_FIRST_USE_FLAG_SET();
					Data.iFlagCode = iCond;
					csSocketData Packet = new csSocketData();
					Packet.InitPacket(Marshal.SizeOf(typeof(sP_CL2FE_REQ_PC_FIRST_USE_FLAG_SET)), (uint)PACKET_ID.CL2FE_REQ_PC_FIRST_USE_FLAG_SET);
					Packet.SetStruct(Data);
					evnt[0] = Packet;
					cnEvent.SendEvent(evnt);
				}
            }
        }
    }

    public static bool GetCheckCondition(int iCondition)
    {
		// No range check here; CheckCondition calls it only with codes 1..83.
		if (iCondition <= 64)
		{
			long lCond = 1L << (iCondition - 1);
			// The test uses != 0, so bit 63 (code 64), which makes the long negative, still counts
			// as seen.
			if ((iFirstUseFlag1 & lCond) != 0)
				return true;
			else
				return false;
		}
		else
		{
			long lCond2 = 1L << ((iCondition - 64) - 1);
			if ((iFirstUseFlag2 & lCond2) != 0)
				return true;
			else
				return false;
		}
    }

}
