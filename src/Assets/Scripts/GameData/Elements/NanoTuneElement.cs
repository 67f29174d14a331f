// A nano tune (Nano table, sub 4): the skill it gives and its name in the Nano strings.
public class NanoTuneElement
{
	public int m_iTuneName;
	public int m_iSkillID;
}
