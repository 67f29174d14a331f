// A row of the Skill table; m_iBatteryDrainType 1 = active, 2 = passive.
public class SkillElement
{
	public int m_iIcon;
	public int m_iBatteryDrainType;
}
