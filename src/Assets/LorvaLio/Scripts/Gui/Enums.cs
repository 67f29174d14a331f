/*
 * Lists the GUI modes as an enum, numbered from zero in declaration order.
 */
using UnityEngine;

public enum GUIMode
{
	eGui_Equip,
	eGui_Bank,
	eGui_Trade,
	eGui_Vendor,
	eGui_Email,
	eGui_NanoMachine,
	eGui_Store,
	eGui_Combi,
	eGui_Enchant,
	eGui_EnchantPreview,
	eGui_Cashmall,
	eGui_Exit
}
