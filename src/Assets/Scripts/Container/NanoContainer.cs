using UnityEngine;

// The nanos around the player; told when the map has loaded.
public class NanoContainer : MonoBehaviour
{
	public void MapLoadComplet()
	{
		Logger.Log("NanoContainer: map load complete");
	}
}
