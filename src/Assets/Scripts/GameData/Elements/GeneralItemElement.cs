// A general item's kind (Item table, sub 3); 11..14 are the boosters.
public class GeneralItemElement
{
	public int m_iItemType;
}
