using UnityEngine;

// Effects: an empty object at the effect's place (nothing is rendered here).
public class EffectController
{
	public static GameObject InstantiateEffect( int iEffectID, Vector3 vPos, Quaternion qRot )
	{
		GameObject pEffect = new GameObject( "Effect" + iEffectID );
		pEffect.transform.position = vPos;
		pEffect.transform.rotation = qRot;
		return pEffect;
	}

	// Effects are not in asset bundles here: nothing to wait for.
	public static AssetBundleRequest PreloadEffect( int iEffectID )
	{
		return null;
	}
}
