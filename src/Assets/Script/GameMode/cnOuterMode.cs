using UnityEngine;

// Game modes whose screens are outside this fragment: GameFrame.Awake names them and hands them work;
// what reaches them ends here, in the log.
public class cnOuterMode : MonoBehaviour
{
	public void ReceiveEvent( cnEvent myevent )
	{
		Logger.Log(GetType().Name + " ReceiveEvent " + myevent);
	}

	public void ReceivePacket( cnEvent myevent )
	{
		Logger.Log(GetType().Name + " ReceivePacket " + myevent);
	}
}

public class CnCharCreationMode : cnOuterMode {}
public class CnCharNameCreationMode : cnOuterMode {}
public class cnMissionJournal : cnOuterMode {}
public class cnVendor : cnOuterMode {}
public class cnTrade : cnOuterMode {}
// The vault: the scene puts it on the inventory's object, so its answers are the inventory's.
public class cnBank : cnOuterMode
{
	public new void ReceivePacket( cnEvent myevent )
	{
		(GetComponent(typeof(CnEquip)) as CnEquip).ReceivePacket(myevent);
	}
}
public class cnOptionMode : cnOuterMode {}
public class cnLauncher : cnOuterMode {}
public class ResurrectMode : cnOuterMode {}
public class cnRaceMode : cnOuterMode {}
public class cnRaceRankMode : cnOuterMode {}
public class EmailMode : cnOuterMode {}
public class cnTrans : cnOuterMode {}
public class cnGuideMode : cnOuterMode {}
public class WorldMapMode : cnOuterMode {}
public class cnQuit : cnOuterMode {}
public class cnCombiMode : cnOuterMode {}
public class CnServerSelectionMode : cnOuterMode {}
public class cnCashmallMode : cnOuterMode {}
public class cnStore : cnOuterMode {}
public class cnEnchantMode : cnOuterMode {}
public class cnRule : cnOuterMode {}

public class NpcIconMode : cnOuterMode
{
	public Transform pTarget;
}

public class cnUpsell : cnOuterMode
{
	public static bool bDisplayUpsell = false;
}

public class cnDexterShipEventScene : cnOuterMode
{
	public enum FuncType
	{
		OnClickButton,
	}

	public enum eEventScene
	{
		NameCreate,
		SelectTutorial,
	}
}
