/// <summary>
/// An empty RecWebBase subclass; only its type sets it apart.
/// </summary>
public class RecSingleChangeMember : RecWebBase
{
    public RecSingleChangeMember()
	{
	}
}
