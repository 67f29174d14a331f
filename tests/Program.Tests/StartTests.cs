/*
 * Checks that after login the selection mode holds the server's first character, level 10 and
 * named Max, and shows its button.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LoginShowsTheServersCharactersOnTheSelectionScreen()
	{
		using (TestGame game = new TestGame())
		{
			CnCharSelectionMode mode = game.WaitForCharSelection();
			Assert.Equal(10, mode.arrCharacterInfo[0].iLevel);
			Assert.Equal("Max", mode.arrCharacterInfo[0].sStyle.szFirstName);
			Assert.True(game.Screen("button \"Max Power  Lv 10\""));
			Assert.Empty(PlayerLoop.Errors);
		}
	}
}
