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
			public bool SendRequest( string strUrl, byte[] postData, out WWW www )
			{
				www = new WWW( strUrl );
				return true;
			}
		}

		public static RestClient[] RestClients = { new RestClient() };
	}
}
