// A mission row; McMissionGuideLineRender only declares a field of it.
public class MissionElement
{
}
