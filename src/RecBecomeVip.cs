/// <summary>
/// Subclass of RecWebBase adding no fields, only an empty constructor.
/// </summary>
public class RecBecomeVip : RecWebBase
{
    public RecBecomeVip()
    {

    }
}
