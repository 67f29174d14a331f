/*
 * Keeps one GameObject per integer id; SetManager replaces any earlier object under that id, and
 * GetManager returns null for an unset id.
 */
using System.Collections.Generic;
using UnityEngine;

// The scene's manager objects by csGameObjectID.
public static class GlobalManager
{
	private static Dictionary<int, GameObject> dicManagers = new Dictionary<int, GameObject>();

	public static void SetManager(int iID, GameObject obj)
	{
		dicManagers[iID] = obj;
	}

	public static GameObject GetManager(int iID)
	{
		GameObject obj;
		dicManagers.TryGetValue(iID, out obj);
		return obj;
	}
}
