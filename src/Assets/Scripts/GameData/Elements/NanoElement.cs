// A row of the Nano table; m_iTune1..3 are the nano's tune ids (NanoTuneElement).
public class NanoElement
{
	public int m_iNanoName;
	public int m_iNanoBattery1;
	public int m_iStyle;
	public int m_iIcon1;
	public int m_iTune1;
	public int m_iTune2;
	public int m_iTune3;
}
