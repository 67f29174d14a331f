/*
 * Connect closes any earlier client before it opens a new one, and starts one background reader
 * thread per connection. Each frame on the wire is an 8-byte header, holding a length and then a
 * packet id as ints, followed by the body. The reader thread and Update share queueReceived only
 * under its lock. Requests arrive through ReceiveEvent, registered in Awake, and Send writes them
 * synchronously on the caller's thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

// The client's one TCP connection: the login server, then the FE server. It sends the csSocketData of the
// Network events; a reader thread queues each packet that arrives, and Update hands it to GameFrame
// (CF_RECEIVEPACKET) on the main thread.
public class cnNetwork : MonoBehaviour
{
	public enum FunctionType
	{
		SetServerInfoFE = 0,
		LogoutSend = 1,
		/// <summary>
		/// cnEvent.SendPacket sends every packet with this function number.
		/// </summary>
		OnCharSelectLSSend = 2,		// = ePACKET_IO_TYPE.CL_TO_FE and NET_SEND's 2
	}

	TcpClient client;
	Queue<csSocketData> queueReceived = new Queue<csSocketData>();	// null = a connection closed

	void Awake()
	{
		cnEvent.Register((int)cnGameEvent.Func.Network, ReceiveEvent);
	}

	public void Connect( string strIP, int iPort )
	{
		// Closing the old client makes its reader's read fail, so that reader queues its null.
		Close();
		try
		{
			client = new TcpClient(strIP, iPort);
		}
		catch( SocketException e )
		{
			Logger.LogError("connect " + strIP + ":" + iPort + " failed: " + e.Message);
			return;
		}
		Logger.Log("connected " + strIP + ":" + iPort);
		Thread reader = new Thread(Read);
		// A background thread does not keep the process alive on exit.
		reader.IsBackground = true;
		reader.Start(client.GetStream());
	}

	public void Close()
	{
		if( client != null )
		{
			client.Close();
			client = null;
		}
	}

	void Read( object oStream )
	{
		NetworkStream stream = (NetworkStream)oStream;
		byte[] arrHead = new byte[8];
		try
		{
			while( true )
			{
				stream.ReadExactly(arrHead, 0, 8);
				// The length counts the 4-byte id plus the body, read in the machine's byte order:
				// a length of 20 means a 16-byte body.
				byte[] arrBody = new byte[BitConverter.ToInt32(arrHead, 0) - 4];
				stream.ReadExactly(arrBody, 0, arrBody.Length);
				lock( queueReceived )
					queueReceived.Enqueue(csSocketData.FromBytes(BitConverter.ToInt32(arrHead, 4), arrBody));
			}
		}
		catch( Exception )
		{
			lock( queueReceived )
				queueReceived.Enqueue(null);
		}
	}

	void Update()
	{
		// Drains every queued packet in the same frame.
		while( true )
		{
			csSocketData packet;
			lock( queueReceived )
			{
				if( queueReceived.Count == 0 )
					return;
				packet = queueReceived.Dequeue();
			}
			if( packet == null )
			{
				Logger.Log("connection closed");
				// Keeps draining, since a newer connection's packets may follow the null.
				continue;
			}
			Logger.Log("recv " + packet.GetPacketType());
			cnEvent ev = new cnEvent((int)cnGameEvent.Func.GUI, (int)CF.CF_RECEIVEPACKET);
			ev[0] = packet;
			cnEvent.SendEvent(ev);
		}
	}

	public void ReceiveEvent( cnEvent myevent )
	{
		switch( (FunctionType)myevent.FuncNumber )
		{
			case FunctionType.OnCharSelectLSSend:
				Send((csSocketData)myevent[0]);
				break;
			case FunctionType.SetServerInfoFE:
				// The address may arrive zero padded, so the zeros are stripped first.
				Connect(((string)myevent[0]).Trim('\0'), (int)myevent[1]);
				// 0 when connected, 1 when the connect failed.
				myevent.iReturn = client != null ? 0 : 1;
				break;
			case FunctionType.LogoutSend:
				Close();
				myevent.iReturn = 0;
				break;
		}
	}

	void Send( csSocketData packet )
	{
		if( client == null )
		{
			Logger.LogWarning("send " + packet.GetPacketType() + ": not connected");
			return;
		}
		Logger.Log("send " + packet.GetPacketType());
		byte[] arrPacket = packet.ToBytes();
		try
		{
			client.GetStream().Write(arrPacket, 0, arrPacket.Length);
		}
		catch( IOException e )
		{
			Logger.LogWarning("send " + packet.GetPacketType() + " failed: " + e.Message);
		}
	}
}
