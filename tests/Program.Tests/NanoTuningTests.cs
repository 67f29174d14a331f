/*
 * Drives the nano free tuning mode end to end: StartTuning enters the game, sets bKilledFusion on
 * the found mode, then sends the GUI events that create the mode and pass it the nano id. The
 * tests then step frames, watching iNanoCreatePhase, the camera's sub-target, the nano's
 * animation, the screen text, the debug log and the packets the server received.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class NanoTuningTests
{
	// what the part of the game that starts tuning sends: the mode becomes current, then its InitMode with the nano id
	static NanoFreeTuningMode StartTuning(TestGame game, int iNano, bool bKilledFusion)
	{
		game.EnterGame();
		NanoFreeTuningMode mode = TestGame.Find<NanoFreeTuningMode>();
		mode.bKilledFusion = bKilledFusion;
		cnEvent.SendEvent(new cnEvent((int)cnGameEvent.Func.GUI, (int)CF.CF_CREATEGAMEMODE), (int)MODE.NANOFREETUNING);
		cnEvent.SendEvent(new cnEvent((int)cnGameEvent.Func.GUI, (int)CF.CF_SENDTOMODE, (int)NanoFreeTuningMode.FuncType.InitMode), (int)MODE.NANOFREETUNING, iNano);
		return mode;
	}

	[Fact]
	public void AfterAKilledFusionTheNanoIsCalledUpPhaseByPhaseUntilItsTuneOptionsShow()
	{
		using (TestGame game = new TestGame())
		{
			NanoFreeTuningMode mode = StartTuning(game, 1, true);
			// The list starts with the current phase and gains one entry per change seen at a
			// frame, so a phase passed within a single frame would be missing from the exact
			// sequence checked below.
			List<int> listPhases = new List<int> { mode.iNanoCreatePhase };
			Assert.True(game.StepUntil(() =>
			{
				if (listPhases[listPhases.Count - 1] != mode.iNanoCreatePhase)
					listPhases.Add(mode.iNanoCreatePhase);
				return mode.iNanoCreatePhase == 5;
			}));
			// One more frame runs after phase 5 is reached, before the camera, animation and
			// buttons are checked.
			PlayerLoop.Step();

			Assert.Equal(new int[] { 0, 1, 2, 3, 4, 5 }, listPhases.ToArray());
			cnPlayerCamera camera = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
			Assert.Same(mode.pNewNano.transform, camera.pSubTarget);
			Assert.Equal("stand", (mode.pNewNano.GetComponent(typeof(NanoAnimation)) as NanoAnimation).strCurName);
			Assert.True(game.Screen("button \"Damage\""));
			Assert.True(game.Screen("button \"Stun\""));
			Assert.True(game.Screen("button \"Heal\""));
			Assert.Empty(PlayerLoop.Errors);
		}
	}

	// nano 1 is the player's: success, skill motion, message, phases 6-7, EndMode, whose unlock goes back to play;
	// nano 3 isn't: only the message, and the tuning mode stays with its options enabled again
	[Theory]
	[InlineData(1, "Damage", true)]
	[InlineData(3, "Heal", false)]
	public void ATuneChoiceGoesToTheServerAndOnlyItsSuccessEndsTheMode(int iNano, string strTune, bool bSucc)
	{
		using (TestGame game = new TestGame())
		{
			List<string> listLines = new List<string>();
			Action<string> watch = line => listLines.Add(line);
			Debug.Logged += watch;
			NanoFreeTuningMode mode = StartTuning(game, iNano, false);
			Assert.True(game.StepUntil(() => game.Screen("button \"" + strTune + "\"")));
			game.ClickButton(strTune);
			// Waits until the debug log holds that event line before looking any further.
			Assert.True(game.StepUntil(() => listLines.Exists(line => line.Contains("cnEvent 140,1,0 values: 3 "))));
			// Its result isn't asserted: when the mode is expected to stay in tuning, this just
			// lets up to 120 frames pass before the checks.
			game.StepUntil(() => TestGame.CurrentMode() == (int)MODE.MAINGAME, 120);
			// Removed before the asserts, so a failing one can't leave the handler attached.
			Debug.Logged -= watch;

			Assert.True(game.ServerGot("GM_REQ_PC_NANO_TUNE"));
			Assert.Equal(0, mode.ui.iSendSkill);
			Assert.Equal(!bSucc, game.Screen("button \"" + strTune + "\""));
			Assert.Equal(bSucc ? (int)MODE.MAINGAME : (int)MODE.NANOFREETUNING, TestGame.CurrentMode());
			Assert.Equal(bSucc, game.Screen("GUI/QuickSlotBack"));
			Assert.DoesNotContain(listLines, line => line.Contains("cnEvent 121,"));
			Assert.Equal(bSucc, mode.pNewNano == null);
			Assert.Equal(bSucc ? 7 : 5, mode.iNanoCreatePhase);
			cnPlayerCamera camera = Camera.main.GetComponent(typeof(cnPlayerCamera)) as cnPlayerCamera;
			Assert.Equal(bSucc, camera.pSubTarget == null);
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
