using System.Collections.Generic;

// A message between parts: Type picks the receiver (one per type, registered in its Awake), FuncNumber and
// ElementFuncNumber pick its function, the values are the arguments and iReturn the answer.
public class cnEvent
{
	public enum EVENT_SUB_TYPE
	{
		MENU_TYPE = (int)cnGameEvent.Func.GUI,
		MAP_TYPE = 104,
	}

	public enum MENU_EVENT
	{
		MENU_GET_ACTIVE_MENU_INDEX = (int)CF.CF_GETCURRENTMODE,
	}

	public enum MAP_EVENT
	{
		MAP_GET_FULL_MAP = 0,
	}

	static Dictionary<int, ManagerFunc> dicReceivers = new Dictionary<int, ManagerFunc>();

	public int Type;
	public int FuncNumber;
	public int ElementFuncNumber;
	public List<object> ValueList = new List<object>();
	public int iReturn;

	public cnEvent( int type = 0, int func = 0, int elementFunc = 0 )
	{
		Type = type;
		FuncNumber = func;
		ElementFuncNumber = elementFunc;
	}

	public object this[int i]
	{
		get { return i < ValueList.Count ? ValueList[i] : null; }
		set
		{
			while( ValueList.Count <= i )
				ValueList.Add(null);
			ValueList[i] = value;
		}
	}

	public void Add( object value )
	{
		ValueList.Add(value);
	}

	public void Clear()
	{
		ValueList.Clear();
	}

	public override string ToString()
	{
		return Type + "," + FuncNumber + "," + ElementFuncNumber + " values: " + string.Join(" ", ValueList);
	}

	public static void Register( int iType, ManagerFunc receiver )
	{
		dicReceivers[iType] = receiver;
	}

	public static void Reset() { dicReceivers.Clear(); }

	public static void SendEvent( cnEvent e )
	{
		ManagerFunc receiver;
		if( dicReceivers.TryGetValue(e.Type, out receiver) )
		{
			receiver(e);
			return;
		}
		Logger.Log("cnEvent " + e + " has no receiver");
	}

	public static void SendEvent( cnEvent e, params object[] values )
	{
		e.ValueList.InsertRange(0, values);
		SendEvent(e);
	}

	// Every "send to server" path ends at the one network sender.
	public static void SendPacket( int size, int id, object pkt )
	{
		csSocketData packet = new csSocketData();
		packet.InitPacket(size, id);
		packet.SetStruct(pkt);
		SendEvent(new cnEvent((int)cnGameEvent.Func.Network, (int)cnNetwork.FunctionType.OnCharSelectLSSend), packet);
	}
}
