// A first-use hint (TableContainer.WHICH.FIRSTUSE), by condition id; m_iString indexes its strings.
public class FirstUseTableElement
{
	public int m_iIconDuration;
	public int m_iHelpMain;
	public int m_iHelpSub;
	public int m_iCompDuration;
	public int m_iString;
}
