// The elements synced to the server time (none are registered here).
public class GameFrameEpContainer
{
	public static void SyncEpElement( ulong uiSvrTime )
	{
		Logger.Log( "SyncEpElement " + uiSvrTime );
	}
}
