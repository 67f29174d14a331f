using UnityEngine;

// A character's id and current hit points (player, npc or monster).
public class Status : MonoBehaviour
{
	public int iID;
	public int iCurHP;
}
