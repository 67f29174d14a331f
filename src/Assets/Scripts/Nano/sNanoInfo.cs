// Which nano a nano object shows.
public struct sNanoInfo
{
	public int iNanoID;
}
