// The stand-in for the game's login/FE server: on 127.0.0.1 it plays the login server (characters, char select,
// shard select, char delete) and the FE server (PC enter, loading complete, nano tune, the item requests, HOP ON/OFF) with the
// project's own packet structs, from the characters of its data file (characters.txt), and logs every packet it gets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

public class GameServer
{
	// A character of the data file: its select-screen slot and flags, and its enter data.
	class Character
	{
		public int iSlot;
		public sPCStyle2 style2;
		public sPCLoadData2CL data;
		public sItemBase[] aBank = new sItemBase[200];
	}

	// The enums of PacketIds.cs, in file order, that name a packet id in the log.
	static Type[] arrPacketEnums = { typeof(CLP2V), typeof(CNP2V), typeof(EGameToServerLogin), typeof(PACKETID.ClientPCPacketID),
		typeof(ePACKET_TYPE), typeof(P_CL2FE), typeof(P_FE2CL), typeof(PACKET_ID) };

	public bool bPaid;	// false: the login answers unpaid (payment flag 0); only a test sets it
	public List<string> Log = new List<string>();	// every printed line; lock it to read while the server runs
	public int FEPort;

	string strID = "";
	int iLastSlot;
	List<Character> listChars = new List<Character>();
	Dictionary<long, Character> dicKeys = new Dictionary<long, Character>();	// enter serial key -> character
	long iNextKey = 5000;
	int iNextPCID = 1;
	TcpListener loginListener;
	TcpListener feListener;
	List<TcpClient> listClients = new List<TcpClient>();

	public GameServer( string strDataFile )
	{
		long iNow = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		Character ch = null;
		foreach( string strLine in File.ReadAllLines(strDataFile) )
		{
			string[] w = strLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if( w.Length < 2 || w[0].StartsWith("#") )
				continue;
			switch( w[0] )
			{
				case "id": strID = w[1]; break;
				case "lastslot": iLastSlot = int.Parse(w[1]); break;
				case "slot":
					ch = new Character();
					ch.iSlot = int.Parse(w[1]);
					ch.data.aNanoSlots = new int[3];
					ch.data.aNanoBank = new sNano[37];
					ch.data.aEquip = new sItemBase[12];
					ch.data.aInven = new sItemBase[50];
					ch.data.aQInven = new sItemBase[50];
					ch.data.aQuickItem = new int[8];
					listChars.Add(ch);
					break;
				case "uid": ch.data.iPC_UID = ch.data.PCStyle.iPC_UID = long.Parse(w[1]); break;
				case "level": ch.data.iLevel = int.Parse(w[1]); break;
				case "namecheck": ch.data.PCStyle.iNameCheck = int.Parse(w[1]); break;
				case "gender": ch.data.PCStyle.iGender = int.Parse(w[1]); break;
				case "first": ch.data.PCStyle.szFirstName = w[1]; break;
				case "last": ch.data.PCStyle.szLastName = w[1]; break;
				case "appearance": ch.style2.iAppearanceFlag = int.Parse(w[1]); break;
				case "tutorial": ch.style2.iTutorialFlag = int.Parse(w[1]); break;
				case "payzone": ch.style2.iPayzoneFlag = int.Parse(w[1]); break;
				case "hp": ch.data.iHP = int.Parse(w[1]); break;
				case "maxhp": ch.data.iMaxHP = int.Parse(w[1]); break;
				case "fm": ch.data.iFusionMatter = int.Parse(w[1]); break;
				case "maxfm": ch.data.iMaxFusionMatter = int.Parse(w[1]); break;
				case "mentor": ch.data.iMentor = int.Parse(w[1]); break;
				case "class": ch.data.iClass = int.Parse(w[1]); break;
				case "batteryw": ch.data.iBatteryW = int.Parse(w[1]); break;
				case "batteryn": ch.data.iBatteryN = int.Parse(w[1]); break;
				case "pos":
					ch.data.iX = int.Parse(w[1]);
					ch.data.iY = int.Parse(w[2]);
					ch.data.iZ = int.Parse(w[3]);
					break;
				case "nano":
					ch.data.aNanoBank[int.Parse(w[1])].iID = int.Parse(w[1]);
					ch.data.aNanoBank[int.Parse(w[1])].iSkillID = int.Parse(w[2]);
					ch.data.aNanoBank[int.Parse(w[1])].iStamina = int.Parse(w[3]);
					break;
				case "nanoslots":
					for( int i = 0; i < 3; i++ )
						ch.data.aNanoSlots[i] = int.Parse(w[i + 1]);
					break;
				case "equip": ch.data.aEquip[int.Parse(w[1])] = ParseItem(w, iNow); break;
				case "inven": ch.data.aInven[int.Parse(w[1])] = ParseItem(w, iNow); break;
				case "qinven": ch.data.aQInven[int.Parse(w[1])] = ParseItem(w, iNow); break;
				case "quick": ch.data.aQuickItem[int.Parse(w[1])] = int.Parse(w[2]) + 1; break;
			}
		}
	}

	// `<key> <slot> <type> <id> <opt> <time>`; the time is seconds from now, on the wire unix seconds (0 = none).
	static sItemBase ParseItem( string[] w, long iNow )
	{
		sItemBase item = new sItemBase();
		item.iType = int.Parse(w[2]);
		item.iID = int.Parse(w[3]);
		item.iOpt = int.Parse(w[4]);
		item.iTimeLimit = (w[5] == "0") ? 0 : (int)(iNow + int.Parse(w[5]));
		return item;
	}

	// Listens on 127.0.0.1: logins on iLoginPort (0 = any free port), FE on a free port (FEPort); returns the login port.
	public int Start( int iLoginPort )
	{
		loginListener = new TcpListener(IPAddress.Loopback, iLoginPort);
		loginListener.Start();
		feListener = new TcpListener(IPAddress.Loopback, 0);
		feListener.Start();
		FEPort = ((IPEndPoint)feListener.LocalEndpoint).Port;
		StartThread(Accept, loginListener);
		StartThread(Accept, feListener);
		return ((IPEndPoint)loginListener.LocalEndpoint).Port;
	}

	public void Stop()
	{
		if( loginListener != null )
		{
			loginListener.Stop();
			feListener.Stop();
		}
		lock( listClients )
		{
			foreach( TcpClient client in listClients )
				client.Close();
			listClients.Clear();
		}
	}

	static void StartThread( ParameterizedThreadStart func, object arg )
	{
		Thread thread = new Thread(func);
		thread.IsBackground = true;
		thread.Start(arg);
	}

	void Accept( object oListener )
	{
		TcpListener listener = (TcpListener)oListener;
		try
		{
			while( true )
			{
				TcpClient client = listener.AcceptTcpClient();
				lock( listClients )
					listClients.Add(client);
				StartThread(Serve, new object[] { client, listener == loginListener });
			}
		}
		catch( Exception )
		{
			// Stop closed the listener
		}
	}

	// One connection: reads whole packets and answers them; a login connection first gets the account's characters.
	void Serve( object oArgs )
	{
		TcpClient client = (TcpClient)((object[])oArgs)[0];
		string strClient = client.Client.RemoteEndPoint.ToString();
		NetworkStream stream = client.GetStream();
		Character ch = null;	// selected (login) or entered (FE)
		int iPCID = 0;
		try
		{
			if( (bool)((object[])oArgs)[1] )
				SendLogin(stream);
			byte[] arrHead = new byte[8];
			while( true )
			{
				stream.ReadExactly(arrHead, 0, 8);
				byte[] arrBody = new byte[BitConverter.ToInt32(arrHead, 0) - 4];
				stream.ReadExactly(arrBody, 0, arrBody.Length);
				csSocketData packet = csSocketData.FromBytes(BitConverter.ToInt32(arrHead, 4), arrBody);
				Print("recv " + PacketName(packet.GetPacketType()) + " from " + strClient);
				switch( packet.GetPacketType() )
				{
					case (int)CLP2V.P_CL2LS_REQ_CHAR_SELECT:
					{
						ch = FindCharacter(packet.GetStructT<sP_CL2LS_REQ_CHAR_SELECT>(0).iPC_UID);
						sP_LS2CL_REP_CHAR_SELECT_FAIL fail = new sP_LS2CL_REP_CHAR_SELECT_FAIL();
						fail.iErrorCode = 1;
						if( ch != null )
							Send(stream, (int)CNP2V.P_LS2CL_REP_CHAR_SELECT_SUCC, 0);
						else
							Send(stream, (int)CNP2V.P_LS2CL_REP_CHAR_SELECT_FAIL, fail);
						break;
					}
					case (int)CLP2V.P_CL2LS_REQ_SHARD_SELECT:
					{
						sP_LS2CL_REP_SHARD_SELECT_FAIL fail = new sP_LS2CL_REP_SHARD_SELECT_FAIL();
						fail.iErrorCode = (ch == null) ? 2 : 0;	// 2: no character selected, 0: no such shard
						if( ch == null || packet.GetStructT<sP_CL2LS_REQ_SHARD_SELECT>(0).ShardNum != 1 )
						{
							Send(stream, (int)CNP2V.P_LS2CL_REP_SHARD_SELECT_FAIL, fail);
							break;
						}
						sP_LS2CL_REP_SHARD_SELECT_SUCC succ = new sP_LS2CL_REP_SHARD_SELECT_SUCC();
						succ.g_FE_ServerIP = new byte[16];
						Encoding.ASCII.GetBytes("127.0.0.1").CopyTo(succ.g_FE_ServerIP, 0);
						succ.g_FE_ServerPort = FEPort;
						lock( listChars )
						{
							succ.iEnterSerialKey = iNextKey++;
							dicKeys[succ.iEnterSerialKey] = ch;
						}
						Send(stream, (int)CNP2V.P_LS2CL_REP_SHARD_SELECT_SUCC, succ);
						break;
					}
					case (int)CLP2V.P_CL2LS_REQ_CHAR_DELETE:
					{
						Character del = FindCharacter(packet.GetStructT<sP_CL2LS_REQ_CHAR_DELETE>(0).iPC_UID);
						if( del == null )
						{
							Print("char delete: unknown uid");
							break;
						}
						lock( listChars )
							listChars.Remove(del);
						sP_LS2CL_REP_CHAR_DELETE_SUCC succ = new sP_LS2CL_REP_CHAR_DELETE_SUCC();
						succ.iSlotNum = del.iSlot;
						Send(stream, (int)CNP2V.P_LS2CL_REP_CHAR_DELETE_SUCC, succ);
						break;
					}
					case (int)CLP2V.P_CL2FE_REQ_PC_ENTER:
					{
						sP_CL2FE_REQ_PC_ENTER enter = packet.GetStructT<sP_CL2FE_REQ_PC_ENTER>(0);
						lock( listChars )
						{
							dicKeys.TryGetValue(enter.iEnterSerialKey, out ch);
							iPCID = iNextPCID++;
						}
						if( ch == null )
						{
							Print("pc enter: unknown key " + enter.iEnterSerialKey + " of " + enter.szID + ", closing " + strClient);
							return;
						}
						sP_FE2CL_REP_PC_ENTER_SUCC succ = new sP_FE2CL_REP_PC_ENTER_SUCC();
						succ.iID = iPCID;
						succ.PCLoadData2CL = ch.data;
						succ.uiSvrTime = (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
						Send(stream, (int)CNP2V.P_FE2CL_REP_PC_ENTER_SUCC, succ);
						break;
					}
					case (int)EGameToServerLogin.REQ_PC_LOADING_COMPLETE:
					{
						sP_FE2CL_REP_PC_LOADING_COMPLETE_SUCC succ = new sP_FE2CL_REP_PC_LOADING_COMPLETE_SUCC();
						succ.iPC_ID = iPCID;
						Send(stream, (int)CNP2V.P_FE2CL_REP_PC_LOADING_COMPLETE_SUCC, succ);
						break;
					}
					case (int)P_CL2FE.GM_REQ_PC_NANO_TUNE:
					{
						sP_CL2FE_REQ_NANO_TUNE req = packet.GetStructT<sP_CL2FE_REQ_NANO_TUNE>(0);
						sP_FE2CL_REP_NANO_TUNE rep = new sP_FE2CL_REP_NANO_TUNE();
						rep.iNanoID = req.iNanoID;
						rep.iTuneID = req.iTuneID;
						NanoTuneElement tune = FindTune(ch, req.iNanoID, req.iTuneID);
						if( tune != null )
						{
							ch.data.aNanoBank[req.iNanoID].iSkillID = tune.m_iSkillID;
							Send(stream, (int)P_FE2CL.GM_REP_PC_NANO_TUNE_SUCC, rep);
						}
						else
						{
							rep.iErrorCode = 1;
							Send(stream, (int)P_FE2CL.GM_REP_PC_NANO_TUNE_FAIL, rep);
						}
						break;
					}
					case (int)ePACKET_TYPE.CL2FE_REQ_PC_VEHICLE_ON:
					case (int)ePACKET_TYPE.CL2FE_REQ_PC_VEHICLE_OFF:
					{
						// HOP ON rides the vehicle of equip slot 8 while it has time left; HOP OFF always succeeds
						sItemBase vehicle = (ch == null) ? new sItemBase() : ch.data.aEquip[8];
						sP_FE2CL_REP_PC_VEHICLE rep = new sP_FE2CL_REP_PC_VEHICLE();
						if( packet.GetPacketType() == (int)ePACKET_TYPE.CL2FE_REQ_PC_VEHICLE_OFF )
							Send(stream, (int)P_FE2CL.REP_PC_VEHICLE_OFF_SUCC, rep);
						else if( vehicle.iID == 0 || (vehicle.iTimeLimit != 0 && vehicle.iTimeLimit <= DateTimeOffset.UtcNow.ToUnixTimeSeconds()) )
						{
							rep.iErrorCode = 1;
							Send(stream, (int)P_FE2CL.REP_PC_VEHICLE_ON_FAIL, rep);
						}
						else
						{
							rep.iVehicleID = vehicle.iID;
							Send(stream, (int)P_FE2CL.REP_PC_VEHICLE_ON_SUCC, rep);
						}
						break;
					}
					case (int)P_CL2FE.REQ_ITEM_MOVE:
						MoveItem(stream, ch, packet.GetStructT<sP_CL2FE_REQ_ITEM_MOVE>(0));
						break;
					case (int)P_CL2FE.REQ_ITEM_USE:
						UseItem(stream, ch, packet.GetStructT<sP_CL2FE_REQ_ITEM_USE>(0).iSlotNum);
						break;
					case (int)P_CL2FE.REQ_QUICK_USE:
					{
						int iQuick = packet.GetStructT<sP_CL2FE_REQ_QUICK_USE>(0).iQuickSlot;
						UseItem(stream, ch, (ch != null && iQuick >= 0 && iQuick < 8) ? ch.data.aQuickItem[iQuick] - 1 : -1);
						break;
					}
					case (int)P_CL2FE.REQ_ITEM_DELETE:
					{
						sP_CL2FE_REQ_ITEM_DELETE req = packet.GetStructT<sP_CL2FE_REQ_ITEM_DELETE>(0);
						sP_FE2CL_REP_ITEM_SLOT rep = new sP_FE2CL_REP_ITEM_SLOT();
						rep.iSlotType = req.iSlotType;
						rep.iSlotNum = req.iSlotNum;
						sItemBase[] arrSlots = Slots(ch, rep.iSlotType);
						if( !InSlots(arrSlots, rep.iSlotNum) )
						{
							Print("item delete: no such slot");
							break;
						}
						arrSlots[rep.iSlotNum] = new sItemBase();
						Send(stream, (int)P_FE2CL.REP_ITEM_DELETE_SUCC, rep);
						break;
					}
				}
			}
		}
		catch( Exception e )
		{
			Print("closed " + strClient + " (" + e.GetType().Name + ")");
		}
		finally
		{
			client.Close();
		}
	}

	// LOGIN_SUCC, then one CHAR_INFO per character.
	void SendLogin( NetworkStream stream )
	{
		List<Character> listSend;
		lock( listChars )
			listSend = new List<Character>(listChars);
		sP_LS2CL_REP_LOGIN_SUCC login = new sP_LS2CL_REP_LOGIN_SUCC();
		login.iSlotNum = iLastSlot;
		login.iCharCount = listSend.Count;
		login.iPaymentFlag = bPaid ? 1 : 0;
		login.szID = strID;
		Send(stream, (int)CNP2V.P_LS2CL_REP_LOGIN_SUCC, login);
		foreach( Character ch in listSend )
		{
			sP_LS2CL_REP_CHAR_INFO info = new sP_LS2CL_REP_CHAR_INFO();
			info.iSlot = ch.iSlot;
			info.iLevel = ch.data.iLevel;
			info.sPC_Style = ch.data.PCStyle;
			info.sPC_Style2 = ch.style2;
			info.iX = ch.data.iX;
			info.iY = ch.data.iY;
			info.iZ = ch.data.iZ;
			info.aEquip = ch.data.aEquip;
			Send(stream, (int)CNP2V.P_LS2CL_REP_CHAR_INFO, info);
		}
	}

	Character FindCharacter( long iUID )
	{
		lock( listChars )
		{
			foreach( Character ch in listChars )
			{
				if( ch.data.iPC_UID == iUID )
					return ch;
			}
		}
		return null;
	}

	// The slots of a slot type (0 equipped, 1 inventory, 3 bank) of the entered character, or null.
	static sItemBase[] Slots( Character ch, int iSlotType )
	{
		if( ch == null )
			return null;
		switch( iSlotType )
		{
			case 0: return ch.data.aEquip;
			case 1: return ch.data.aInven;
			case 3: return ch.aBank;
		}
		return null;
	}

	static bool InSlots( sItemBase[] arrSlots, int iSlot )
	{
		return arrSlots != null && iSlot >= 0 && iSlot < arrSlots.Length;
	}

	// An equip slot takes only the items of its type; the other slots take any.
	static bool Fits( int iSlotType, int iSlot, sItemBase item )
	{
		return iSlotType != 0 || item.iID == 0 || InventoryManagerScript.EquipSlotOf(item.iType) == iSlot;
	}

	// Moves an item into another slot, swapping with what is there; refused from an empty slot or into an equip
	// slot of another type.
	void MoveItem( NetworkStream stream, Character ch, sP_CL2FE_REQ_ITEM_MOVE req )
	{
		sItemBase[] arrFrom = Slots(ch, req.iFromSlotType);
		sItemBase[] arrTo = Slots(ch, req.iToSlotType);
		if( !InSlots(arrFrom, req.iFromSlotNum) || !InSlots(arrTo, req.iToSlotNum) || arrFrom[req.iFromSlotNum].iID == 0
			|| !Fits(req.iToSlotType, req.iToSlotNum, arrFrom[req.iFromSlotNum]) || !Fits(req.iFromSlotType, req.iFromSlotNum, arrTo[req.iToSlotNum]) )
		{
			sP_FE2CL_REP_ITEM_FAIL fail = new sP_FE2CL_REP_ITEM_FAIL();
			fail.iErrorCode = 1;
			Send(stream, (int)P_FE2CL.REP_ITEM_MOVE_FAIL, fail);
			return;
		}
		sItemBase item = arrFrom[req.iFromSlotNum];
		arrFrom[req.iFromSlotNum] = arrTo[req.iToSlotNum];
		arrTo[req.iToSlotNum] = item;
		sP_FE2CL_REP_ITEM_MOVE_SUCC succ = new sP_FE2CL_REP_ITEM_MOVE_SUCC();
		succ.iFromSlotType = req.iFromSlotType;
		succ.iFromSlotNum = req.iFromSlotNum;
		succ.FromItem = arrFrom[req.iFromSlotNum];
		succ.iToSlotType = req.iToSlotType;
		succ.iToSlotNum = req.iToSlotNum;
		succ.ToItem = item;
		Send(stream, (int)P_FE2CL.REP_ITEM_MOVE_SUCC, succ);
	}

	// Uses one of an inventory slot's item (its count, iOpt); at 0 the slot empties. Refused for an empty slot.
	void UseItem( NetworkStream stream, Character ch, int iSlot )
	{
		sItemBase[] arrInven = Slots(ch, 1);
		if( !InSlots(arrInven, iSlot) || arrInven[iSlot].iID == 0 )
		{
			sP_FE2CL_REP_ITEM_FAIL fail = new sP_FE2CL_REP_ITEM_FAIL();
			fail.iErrorCode = 1;
			Send(stream, (int)P_FE2CL.REP_ITEM_USE_FAIL, fail);
			return;
		}
		if( --arrInven[iSlot].iOpt <= 0 )
			arrInven[iSlot] = new sItemBase();
		sP_FE2CL_REP_ITEM_SLOT rep = new sP_FE2CL_REP_ITEM_SLOT();
		rep.iSlotType = 1;
		rep.iSlotNum = iSlot;
		rep.Item = arrInven[iSlot];
		Send(stream, (int)P_FE2CL.REP_ITEM_USE_SUCC, rep);
	}

	// The tune when the player owns the nano and the tune is one of the nano's (Nano table), else null.
	static NanoTuneElement FindTune( Character ch, int iNanoID, int iTuneID )
	{
		if( ch == null || iNanoID <= 0 || iNanoID >= ch.data.aNanoBank.Length || ch.data.aNanoBank[iNanoID].iID != iNanoID )
			return null;
		NanoElement nano = TableContainer.GetTableData((int)eTDataTable.Nano, 0, iNanoID) as NanoElement;
		if( nano == null || (iTuneID != nano.m_iTune1 && iTuneID != nano.m_iTune2 && iTuneID != nano.m_iTune3) )
			return null;
		return TableContainer.GetTableData((int)eTDataTable.Nano, 4, iTuneID) as NanoTuneElement;
	}

	// A body struct, or an int for a 4-byte body (the empty CHAR_SELECT_SUCC).
	void Send( NetworkStream stream, int iType, object body )
	{
		csSocketData packet = new csSocketData();
		packet.InitPacket(Marshal.SizeOf(body), iType);
		packet.SetStruct(body);
		byte[] arrPacket = packet.ToBytes();
		stream.Write(arrPacket, 0, arrPacket.Length);
		Print("send " + PacketName(iType));
	}

	static string PacketName( int iType )
	{
		foreach( Type type in arrPacketEnums )
		{
			string strName = Enum.GetName(type, Enum.ToObject(type, iType));
			if( strName != null )
				return strName;
		}
		return iType.ToString();
	}

	void Print( string strLine )
	{
		lock( Log )
			Log.Add(strLine);
		Console.WriteLine("[server] " + strLine);
	}

	// GameServer <loginPort> [dataFile]: runs until stdin closes or Ctrl+C.
	public static void Main( string[] args )
	{
		if( args.Length < 1 )
		{
			Console.WriteLine("usage: GameServer <loginPort> [dataFile]");
			return;
		}
		GameServer server = new GameServer(args.Length > 1 ? args[1] : AppContext.BaseDirectory + "characters.txt");
		int iPort = server.Start(int.Parse(args[0]));
		server.Print("login port " + iPort + ", FE port " + server.FEPort);
		System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
	}
}
