using UnityEngine;

// The avatar's motion state: on a vehicle, in the inventory pose; the inventory start/end motion is special.
public class cnAvatarAnimation : MonoBehaviour
{
	public int iVehicle;
	public bool bInvenMode;
	private const float SPECIAL_TIME = 1.0f;
	private float fSpecialEnd;

	public void SetInvenMode(bool bInven)
	{
		bInvenMode = bInven;
		fSpecialEnd = Time.time + SPECIAL_TIME;
	}

	public bool IsSpecialAnimation()
	{
		return Time.time < fSpecialEnd;
	}
}
