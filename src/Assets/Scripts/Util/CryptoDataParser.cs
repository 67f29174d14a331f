// Parses the settings line of local.txt into localized.
public class CryptoDataParser
{
	public static void ParseLocalTextSetSereverStateV2( byte[] data )
	{
		localized.SetLocalState( data );
	}

	public static void ParseLocalTextSetSereverStateV3( byte[] data )
	{
		byte[] plain = null;
		if( data != null )
			DongLoader.Decrypt( data, 0, out plain );
		localized.SetLocalState( plain );
	}
}
