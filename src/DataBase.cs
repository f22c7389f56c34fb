/// <summary>
/// Base class of the table rows that CsvData reads. It holds no columns of its own.
/// </summary>
public class DataBase
{
}
