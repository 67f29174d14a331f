/*
 * A component that holds two flags, bUISound and bPlay, and has no behaviour.
 */
using UnityEngine;

public class SoundShotManager : MonoBehaviour
{
	public bool bUISound;
	public bool bPlay;
}
