// A row of the Item table (m_iItemName and m_iComment index the Item strings, m_iIcon the Item icons).
public class ItemElement
{
	public int m_iItemName;
	public int m_iComment;
	public int m_iIcon;
	public int m_iItemType;
	public int m_iMinReqLev;
	public int m_iPointRat;
	public int m_iGroupRat;
	public int m_iDefenseRat;
	public int m_iRarity;
	public int m_iTradeAble;
	public int m_iRateOfFire;
	public int m_iUp_runSpeed;
}
