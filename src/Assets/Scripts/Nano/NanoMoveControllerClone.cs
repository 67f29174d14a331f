using UnityEngine;

// Moves a nano object that is not the player's own (e.g. the tuning scene's nano).
public class NanoMoveControllerClone : MonoBehaviour
{
	public sNanoInfo nanoInfo;

	public void SetType(sNanoInfo info)
	{
		nanoInfo = info;
	}
}
