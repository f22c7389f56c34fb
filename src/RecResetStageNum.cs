/// <summary>
/// An empty RecWebBase subclass; only its type sets it apart.
/// </summary>
public class RecResetStageNum : RecWebBase
{
	public RecResetStageNum()
	{
	}
}
