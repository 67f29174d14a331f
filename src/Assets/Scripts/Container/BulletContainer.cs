using UnityEngine;

// The bullets and effects in flight; the stand-in renders none, so a bullet is a log line.
public class BulletContainer : MonoBehaviour
{
	public void AddBullet(int iBulletType, Transform pOwner, Transform pTarget, Vector3 vPos, int iDamage, int iSkillID, int iTargetID, bool bCritical)
	{
		Logger.Log("bullet " + iBulletType + " from " + (pOwner == null ? "none" : pOwner.name) + " at " + vPos);
	}
}
