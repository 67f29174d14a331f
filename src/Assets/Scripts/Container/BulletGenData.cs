// What to fire: the bullet table index and its priority.
public class BulletGenData
{
	public int iBulletType;
	/// <summary>
	/// Both fields stay 0 until set, and nothing here checks the index.
	/// </summary>
	public int m_iPriority;
}
