using UnityEngine;

// The player's movement controller (the scripts only fetch it).
public class cnAvatarThirdPersonMove : MonoBehaviour
{
}
