using UnityEngine;

// The game camera that orbits the player; a sub target (e.g. a nano being tuned) takes its focus for a while.
public class cnPlayerCamera : MonoBehaviour
{
	public float RotationX;
	public float RotationY;
	public float Distance;
	public Transform pSubTarget;
	public Quaternion qSubRotation;
	public float fSubDistance;
	public float fSubHeight;

	// [0] Transform target, [1] Quaternion, [2] distance, [3] height
	public void SetSubTarget(cnEvent myevent)
	{
		pSubTarget = (Transform)myevent[0];
		qSubRotation = (Quaternion)myevent[1];
		fSubDistance = (float)myevent[2];
		fSubHeight = (float)myevent[3];
	}

	public void EndSubTarget()
	{
		pSubTarget = null;
		qSubRotation = Quaternion.identity;
		fSubDistance = 0.0f;
		fSubHeight = 0.0f;
	}
}
