// A row of a table's string sub-table.
public class StringTableElement
{
	public string m_strName;
	public string m_strComment;
	public string m_strComment1;
}
