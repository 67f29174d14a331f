/*
 * Defines byte-sized states whose values are each a distinct single bit.
 */
using UnityEngine;

public enum SpecialState : byte
{
	ePrintGM = 1,
	/// <summary>
	/// Implicitly 2, the value after 1, so it takes its own bit.
	/// </summary>
	eInvisible,
	eInVulerale = 4,
	eFullUI = 16,
	eCombat = 32
}
