using UnityEngine;

// The objects linked to an avatar's equipment slots.
public class ActorSkinCombiner
{
	// The equip slot order (cnAvatarStatus.iEquipSlot; 8 is the vehicle).
	public enum AttachName
	{
		EQUIP_SLOT_HAND = 0,
		EQUIP_SLOT_UPPERBODY = 1,
		EQUIP_SLOT_LOWERBODY = 2,
		EQUIP_SLOT_FOOT = 3,
		EQUIP_SLOT_HEAD = 4,
		EQUIP_SLOT_FACE = 5,
		EQUIP_SLOT_BACK = 6,
		EQUIP_SLOT_PWEP = 9,
	}

	public GameObject[] arrLinkObject = new GameObject[(int)Define.DefineConst.EQUIP_SLOT_NUM];

	public void LinkObjectActive(AttachName eSlot, bool bActive)
	{
		if (arrLinkObject[(int)eSlot] != null)
			arrLinkObject[(int)eSlot].SetActiveRecursively(bActive);
	}
}
