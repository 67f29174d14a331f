/*
 * Checks three core mechanisms without a running game. cnEvent hands an event to the delegate
 * registered for its number, csSocketData turns a packet struct into bytes and back, and a
 * GameCondition is ended by its own update delegate. The event test calls the static Reset first
 * and last so registrations don't leak into other tests.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

public class CoreRulesTests
{
	[Fact]
	public void EventReachesItsRegisteredReceiverWithItsValuesAndAnswers()
	{
		cnEvent.Reset();
		cnEvent received = null;
		cnEvent.Register(77, delegate(cnEvent e) { received = e; e.iReturn = (int)e[0] + (int)e[3]; });
		cnEvent ev = new cnEvent(77, 3, 4);
		ev[2] = 30;
		// SendEvent's value lands in slot 0 while slot 3 keeps the 30 set by index, so the
		// receiver answers 12 + 30 = 42. Slots 1 and 2 stay null, and an index past the list reads
		// as null.
		cnEvent.SendEvent(ev, 12);

		Assert.Same(ev, received);
		Assert.Equal(new object[] { 12, null, null, 30 }, ev.ValueList.ToArray());
		Assert.Equal(42, ev.iReturn);
		Assert.Equal(3, ev.FuncNumber);
		Assert.Equal(4, ev.ElementFuncNumber);
		Assert.Null(ev[9]);

		List<string> lines = new List<string>();
		Action<string> watch = line => lines.Add(line);
		Debug.Logged += watch;
		cnEvent.SendEvent(new cnEvent(78, 1), "x");
		Debug.Logged -= watch;
		Assert.Contains(lines, line => line.Contains("cnEvent 78,1,0 values: x has no receiver"));
		cnEvent.Reset();
	}

	[Fact]
	public void PacketStructGoesThroughSocketDataAndBack()
	{
		sP_LS2CL_REP_CHAR_INFO info = new sP_LS2CL_REP_CHAR_INFO();
		info.iSlot = 2;
		info.iLevel = 36;
		info.sPC_Style.iPC_UID = 123456789012;
		info.sPC_Style.szFirstName = "Max";
		info.sPC_Style2.iPayzoneFlag = 1;
		info.aEquip = new sItemBase[(int)Define.DefineConst.EQUIP_SLOT_NUM];
		info.aEquip[8].iID = 6;
		info.aEquip[8].iTimeLimit = 1700000000;
		csSocketData packet = new csSocketData();
		packet.InitPacket(Marshal.SizeOf(typeof(sP_LS2CL_REP_CHAR_INFO)), (int)CNP2V.P_LS2CL_REP_CHAR_INFO);
		packet.SetStruct(info, 0);

		byte[] wire = packet.ToBytes();
		// The wire form is a 4-byte length of everything after it, then a 4-byte packet type, then
		// the struct bytes from offset 8.
		Assert.Equal(wire.Length - 4, BitConverter.ToInt32(wire, 0));
		int iType = BitConverter.ToInt32(wire, 4);
		csSocketData received = csSocketData.FromBytes(iType, wire[8..]);
		sP_LS2CL_REP_CHAR_INFO back = received.GetStructT<sP_LS2CL_REP_CHAR_INFO>(0);

		Assert.Equal((int)CNP2V.P_LS2CL_REP_CHAR_INFO, received.GetPacketType());
		Assert.Equal(36, back.iLevel);
		Assert.Equal(123456789012, back.sPC_Style.iPC_UID);
		Assert.Equal("Max", back.sPC_Style.szFirstName);
		Assert.Equal(1, back.sPC_Style2.iPayzoneFlag);
		Assert.Equal(1700000000, back.aEquip[8].iTimeLimit);
	}

	[Fact]
	public void ConditionEndsWhenItsDelegateSaysSo()
	{
		int iCalls = 0;
		GameCondition.SetGameCondition(eCondition.eC_Combat, true, delegate(sEventConditionState state)
		{
			iCalls++;
			// With a limit of 2, the first update counts 1, and 2 > 1 keeps combat on. The second
			// update counts 2, clears the condition and returns 1. The third update no longer
			// calls the delegate, so the count stays 2.
			if ((int)state.ValueList[0] > iCalls)
				return 0;
			GameCondition.SetGameCondition(eCondition.eC_Combat, false);
			return 1;
		}, new object[] { 2 });

		GameCondition.UpdateGameCondition();
		Assert.True(GameCondition.IsEventCondition(eCondition.eC_Combat));
		GameCondition.UpdateGameCondition();
		Assert.False(GameCondition.IsEventCondition(eCondition.eC_Combat));
		GameCondition.UpdateGameCondition();
		Assert.Equal(2, iCalls);
	}
}
