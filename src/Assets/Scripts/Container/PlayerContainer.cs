// The player's account state; unpaid unless set.
public class PlayerContainer
{
	public bool bPremiumMember;

	public bool IsPremiumMember()
	{
		return bPremiumMember;
	}
}
