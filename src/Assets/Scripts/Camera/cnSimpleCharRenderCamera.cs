using UnityEngine;

// A camera that shows one character; vAngle turns the character (the selection screen's rotate buttons).
public class cnSimpleCharRenderCamera : MonoBehaviour
{
	public Vector3 vAngle;
	private Transform pAvatar;

	public void SetAvatar(Transform pNewAvatar)
	{
		pAvatar = pNewAvatar;
	}

	void Update()
	{
		if (pAvatar != null)
			pAvatar.rotation = Quaternion.Euler(vAngle.x, vAngle.y, vAngle.z);
	}
}
