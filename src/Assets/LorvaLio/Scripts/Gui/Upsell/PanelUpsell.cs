/*
 * Names the upsell screen states, numbered zero to two in order.
 */
using UnityEngine;

public enum UpsellState
{
	SponsorScreen,
	HelpfulHintsScreen,
	ExitUpsell
}
