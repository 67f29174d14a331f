using UnityEngine;

// A nano's movement; m_iPriority orders it against other movers.
public class NanoMoveController : MonoBehaviour
{
	public int m_iPriority;
}
