/// <summary>
/// Stores one server entry as four CsvColumn-marked properties: an int Id, a name string, an int
/// type and an address string.
/// </summary>
public class NetworkData : DataBase
{
    public NetworkData()
    {
    }

    [CsvColumn]
    public int Id
    {
        get;
        set;
    }
    [CsvColumn]
    public string ServerName
    {
        get;
        set;
    }
    [CsvColumn]
    public int ServerType
    {
        get;
        set;
    }
    [CsvColumn]
    public string Address
    {
        get;
        set;
    }
}
