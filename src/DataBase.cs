using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;

/// <summary>
/// Base class of the table rows that CsvData reads. It holds no columns of its own; ToString gives the row as one
/// line of its table (the [CsvColumn] properties in declaration order, in CsvData's format), the line the editors'
/// SaveEditorData writes back into the table files.
/// </summary>
public class DataBase
{
    public override string ToString()
    {
        var cells = GetType().GetProperties()
            .Where(p => p.IsDefined(typeof(CsvColumnAttribute), true))
            .OrderBy(p => p.MetadataToken)
            .Select(p => Cell(p.GetValue(this, null)));
        return string.Join(",", cells);
    }

    static string Cell(object value)
    {
        string s;
        if (value == null) s = string.Empty;
        else if (value is bool) s = (bool)value ? "1" : "0";
        else if (value is Enum) s = Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);
        else if (value is string) s = (string)value;
        else if (value is IEnumerable) s = string.Join("|", ((IEnumerable)value).Cast<object>().Select(Cell));
        else s = Convert.ToString(value, CultureInfo.InvariantCulture);
        return s.IndexOfAny(new[] { ',', '"', '\n', '\r' }) < 0 ? s : "\"" + s.Replace("\"", "\"\"") + "\"";
    }
}
