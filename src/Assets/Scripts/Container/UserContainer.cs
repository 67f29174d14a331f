/*
 * Holds the player's Transform and a single account object; SetPlayer stores the Transform and
 * registers the handler that writes it into slot 0 of a request event.
 */
using UnityEngine;

// The player: its Transform and account; answers PLAYER_EVENT_CODE.REQUEST_MY_TRANSFORM with [0] = the Transform.
public static class UserContainer
{
	private static Transform pPlayer;
	private static PlayerContainer playerContainer = new PlayerContainer();

	public static void SetPlayer(Transform pNewPlayer)
	{
		pPlayer = pNewPlayer;
		cnEvent.Register((int)PLAYER_EVENT_CODE.REQUEST_MY_TRANSFORM, RequestMyTransform);
	}

	public static Transform GetPlayer()
	{
		return pPlayer;
	}

	public static PlayerContainer GetPlayerContainer()
	{
		return playerContainer;
	}

	private static void RequestMyTransform(cnEvent myevent)
	{
		myevent[0] = pPlayer;
	}
}
