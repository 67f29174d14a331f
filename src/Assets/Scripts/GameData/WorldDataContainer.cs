/// <summary>
/// Stores one static flag, bSkipUpdate, which SkipUpdate sets and any caller can read.
/// </summary>
public class WorldDataContainer
{
	public static bool bSkipUpdate;

	public static void SkipUpdate( bool bSkip )
	{
		bSkipUpdate = bSkip;
	}
}
