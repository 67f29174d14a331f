/// <summary>
/// IsLock reads arrLock by the eLock member's number, so arrLock needs one slot per member.
/// </summary>
public class cntutorialscript
{
	public enum eLock
	{
		ModeChange,
	}

	public static bool bTutorial;
	public static bool[] arrLock = new bool[1];

	public static bool IsLock( eLock lockType )
	{
		return arrLock[(int)lockType];
	}
}
