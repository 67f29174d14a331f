using System;

public class DongLoader
{
	// Set by who loads the game world, once it is loaded.
	public static bool bReady;

	// There is no encryption here: decrypting copies the data from offset.
	public static void Decrypt( byte[] src, int offset, out byte[] dst )
	{
		dst = new byte[src.Length - offset];
		Array.Copy( src, offset, dst, 0, dst.Length );
	}

	public static void GabageCollect()
	{
		Logger.Log( "GabageCollect" );
		GC.Collect();
	}

	public static bool IsReadyForPlay()
	{
		return bReady;
	}
}
