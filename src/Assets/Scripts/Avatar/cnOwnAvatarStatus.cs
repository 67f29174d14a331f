using UnityEngine;

// The player's own state: nanos (aNanoBank by nano id, iNanoSlot the 3 equipped), batteries, fusion matter, guide.
public class cnOwnAvatarStatus : MonoBehaviour
{
	public int[] iNanoSlot = new int[3];
	public sNano[] aNanoBank = new sNano[37];
	public int iBatteryNano;
	public int iBatteryWpn;
	public int iGuide = 1;
	public bool bInsMap;
	public int iFusionMatter;
	public int iMaxFusionMatter;
	public int iHP;

	public void SetHP(int iNewHP)
	{
		iHP = iNewHP;
	}
}
