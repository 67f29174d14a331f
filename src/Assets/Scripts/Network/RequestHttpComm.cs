using UnityEngine;

namespace jsonTest
{
	public enum flag_send_type
	{
		send_localtext,
	}

	// The web requests of the web-player build, one client per flag_send_type.
	public class RequestHttpComm
	{
		public class RestClient
		{
			// the engine stand-in's WWW only reads a file: a request with post data can't be sent
			public bool SendRequest( string strUrl, byte[] postData, out WWW www )
			{
				www = null;
				if( postData != null )
					return false;
				www = new WWW( strUrl );
				return true;
			}
		}

		/// <summary>
		/// Indexed by flag_send_type, so send_localtext (0) uses the first client.
		/// </summary>
		public static RestClient[] RestClients = { new RestClient() };
	}
}
