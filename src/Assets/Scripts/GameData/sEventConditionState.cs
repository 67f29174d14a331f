// The state of an active game condition: its end check and the values it was set with.
public class sEventConditionState
{
	public ConditionDelegate EndFunc;
	public object[] ValueList;
}
