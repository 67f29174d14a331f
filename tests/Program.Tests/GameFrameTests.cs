/*
 * Drives GameFrame through GUI events: opening and leaving the inventory, combat timing, idle
 * logout, a scene object chosen over a prefab, and getters and setters that answer in the event's
 * slot 0. Send wraps a CF function number in a GUI event and returns the event so its answer can
 * be read. Received counts one packet's lines in the server log under the log's lock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameFrameTests
{
	static cnEvent Send(CF func, params object[] values)
	{
		cnEvent ev = new cnEvent((int)cnGameEvent.Func.GUI, (int)func);
		cnEvent.SendEvent(ev, values);
		return ev;
	}

	static int Received(TestGame game, string strPacket)
	{
		lock (game.Server.Log)
		{
			// The trailing space stops a packet whose name merely begins with strPacket from being
			// counted.
			return game.Server.Log.FindAll(line => line.StartsWith("recv " + strPacket + " ")).Count;
		}
	}

	[Fact]
	public void OpeningAndLeavingTheInventorySwitchesTheAvatarsInventoryState()
	{
		using (TestGame game = new TestGame())
		{
			cnMainGame mainGame = game.EnterGame();
			cnAvatarAnimation animation = mainGame.pPlayer.GetComponent(typeof(cnAvatarAnimation)) as cnAvatarAnimation;

			Send(CF.CF_CREATEGAMEMODE, (int)MODE.EQUIP);
			Assert.Equal((int)MODE.EQUIP, TestGame.CurrentMode());
			Assert.True(animation.bInvenMode);
			Assert.True(game.StepUntil(() => Received(game, "P_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH") == 1));

			// Leaving with CF_CHANGEGAMEMODE and no value clears the inventory state and sends a
			// second state switch.
			Send(CF.CF_CHANGEGAMEMODE);
			Assert.False(animation.bInvenMode);
			Assert.True(game.StepUntil(() => Received(game, "P_CL2FE_REQ_PC_SPECIAL_STATE_SWITCH") == 2));
		}
	}

	[Fact]
	public void CombatBeginsOnceAndEndsAfterTheLastCallPlusTheMaxCombatTime()
	{
		using (TestGame game = new TestGame())
		{
			game.EnterGame();
			Send(CF.CF_SETCOMBATMODE);
			PlayerLoop.Step(60);
			Send(CF.CF_SETCOMBATMODE);
			// The last call is at step 60; combat still holds at step 200 and is over by 220. So
			// it ends 140 to 160 steps after that call, and the begin packet went out once for
			// both calls.
			PlayerLoop.Step(140);
			Assert.True(GameCondition.IsEventCondition(eCondition.eC_Combat));
			PlayerLoop.Step(20);
			Assert.False(GameCondition.IsEventCondition(eCondition.eC_Combat));
			Assert.True(game.StepUntil(() => game.ServerGot("P_CL2FE_REQ_PC_COMBAT_END")));
			Assert.Equal(1, Received(game, "P_CL2FE_REQ_PC_COMBAT_BEGIN"));
		}
	}

	[Fact]
	public void IdlePlayerIsLoggedOutOnceAndTheBoxEndsTheGame()
	{
		using (TestGame game = new TestGame())
		{
			game.EnterGame();
			// No exit request is sent in the first 26940 steps, but one is sent by step 27060, so
			// the idle limit lies between the two.
			PlayerLoop.Step(30 * 900 - 60);
			Assert.False(game.ServerGot("REQ_PC_EXIT"));
			PlayerLoop.Step(120);
			Assert.True(game.StepUntil(() => game.ServerGot("REQ_PC_EXIT")));
			Assert.True(game.Screen("idle too long"));

			List<string> lines = new List<string>();
			Action<string> watch = line => lines.Add(line);
			Debug.Logged += watch;
			game.ClickButton("OK");
			Debug.Logged -= watch;
			Assert.Contains(lines, line => line.Contains("ExternalCall PageOut"));
			Assert.Equal(1, Received(game, "REQ_PC_EXIT"));
		}
	}

	// A mode object that the scene already holds is the one that opens, not the prefab that GameFrame's field names.
	[Fact]
	public void ModeFoundInTheSceneIsTheOneThatOpens()
	{
		// Without a TestGame, the test resets PlayerLoop and cnEvent itself. It reads its results
		// into locals before the second reset, so the asserts run after cleanup.
		PlayerLoop.Reset();
		cnEvent.Reset();
		GameObject live = null;
		PlayerLoop.LoadScene(() =>
		{
			GameObject prefab = new GameObject("WorldMap");
			((Behaviour)prefab.AddComponent(typeof(WorldMapMode))).enabled = false;
			prefab.SetActiveRecursively(false);
			live = new GameObject("WorldMap");
			((Behaviour)live.AddComponent(typeof(WorldMapMode))).enabled = false;
			(new GameObject("GameFrame").AddComponent(typeof(GameFrame)) as GameFrame).WorldMap = prefab;
		});
		Send(CF.CF_CREATEGAMEMODE, (int)MODE.WORLDMAP);
		bool bOpened = ((Behaviour)live.GetComponent(typeof(WorldMapMode))).enabled;
		string strErrors = string.Join("\n", PlayerLoop.Errors);
		PlayerLoop.Reset();
		cnEvent.Reset();
		Assert.True(bOpened);
		Assert.Equal("", strErrors);
	}

	[Fact]
	public void SetterAndGetterAnswerThroughTheEvent()
	{
		using (TestGame game = new TestGame())
		{
			game.WaitForCharSelection();
			// At character selection the ID getter answers with the selected character's name in
			// slot 0.
			Assert.Equal("Player", Send(CF.CF_GETID)[0]);
			Send(CF.CF_SET_EXIT_TYPE, 3);
			Assert.Equal(3, Send(CF.CF_GET_EXIT_TYPE)[0]);
		}
	}
}
