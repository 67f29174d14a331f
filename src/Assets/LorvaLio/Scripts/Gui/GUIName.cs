/*
 * Enumerates name-color categories; MAX equals five, the count of entries before it.
 */
using UnityEngine;

public enum NameColor
{
	eUSER,
	eOTHERUSER,
	eGROUP,
	eNPC,
	eMOB,
	MAX
}
