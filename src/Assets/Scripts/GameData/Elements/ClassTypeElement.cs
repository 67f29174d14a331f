// A row of the ClassType table.
public class ClassTypeElement
{
	public int m_iClassName;
}
