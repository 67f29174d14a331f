// A row of an icon sub-table: the icon file name, without folder and extension.
public class IconElement
{
	public string m_strIconName;
}
