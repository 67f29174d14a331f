/*
 * Holds one mission's display text, two related transforms and an icon.
 */
using UnityEngine;

public class MissionText
{
    public MissionElement Mission;
    public string MissionString;
    public Transform pGiver;
    public Transform pTerminator;
    public Texture MissionIcon;
}
