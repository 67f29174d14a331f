using UnityEngine;

// The nano communicator's screen; GameFrame only looks it up.
public class cnGUINanocom : MonoBehaviour
{
}
