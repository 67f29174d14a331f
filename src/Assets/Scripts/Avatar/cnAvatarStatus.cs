using UnityEngine;

// The ratings that the equipment gives (accuracy, power, defense).
public struct sAttrib
{
	public int iPointRat;
	public int iGroupRat;
	public int iDefenseRat;
}

// An avatar's look: equipment (by ActorSkinCombiner.AttachName, [8] the vehicle), names, class and model.
public class cnAvatarStatus : MonoBehaviour
{
	public int[] iEquipSlot = new int[(int)Define.DefineConst.EQUIP_SLOT_NUM];
	public GameObject Model;
	public int iAniStyle;
	public ActorSkinCombiner actorSkin;
	public int iClass = 1;
	public int iCurActiveNanoSlot = -1;
	public GameObject VehicleObj;
	public string szFirstName;
	public string szLastName;
	public int iGender;
	public sAttrib CurAttrib;

	void Awake()
	{
		Model = new GameObject("Model");
		Model.transform.parent = transform;
		Model.AddComponent(typeof(Animation));
		new GameObject("Bip01 Head").transform.parent = Model.transform;
	}

	public void SetLook(sPCStyle sStyle)
	{
		szFirstName = sStyle.szFirstName;
		szLastName = sStyle.szLastName;
		iGender = sStyle.iGender;
	}
}
