using System.Collections;
using UnityEngine;

// The npcs and monsters in view: their Transforms by npc id.
public class NpcContainer : MonoBehaviour
{
	public Hashtable member = new Hashtable();
}
