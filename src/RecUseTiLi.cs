/// <summary>
/// Subclass of RecWebBase declaring nothing beyond an empty public constructor.
/// </summary>
public class RecUseTiLi : RecWebBase
{
    public RecUseTiLi()
	{
	}
}
