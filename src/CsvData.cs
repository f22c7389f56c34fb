using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// A table read from CSV text into rows of T, in file order, with a lookup on one key column.
///
/// Table format (Resources/Data/*.csv):
/// - The first line holds the column names, which are the names of the row's [CsvColumn]
///   properties (exact case). The first headerLines lines (names, then e.g. types and
///   descriptions) are header; every later line is one row. Blank lines after the header, and
///   lines of only commas, are skipped.
/// - Fields are separated by commas. A field may be written in double quotes to hold commas or
///   line breaks; a doubled quote inside it stands for one quote.
/// - Cells become the property's type: numbers in invariant form ("1.5"), bool as 1/0/true/false,
///   enums by name or number, arrays and List&lt;int&gt; as elements separated by '|' (';' is also
///   accepted), e.g. "100|200". An empty or missing cell gives "" for a string and the default
///   (0, false, null) otherwise; a property whose column the file lacks keeps its default.
/// - Columns that match no [CsvColumn] property are ignored.
/// </summary>
public class CsvData<T>
{
    static readonly char[] ArraySeparators = { '|', ';' };

    List<T> _objects = new List<T>();
    Dictionary<string, T> _byKey = new Dictionary<string, T>();

    public CsvData(string text, string keyColumn, int headerLines)
        : this(text, keyColumn, headerLines, 0)
    {
    }

    /// <summary>
    /// maxColumns above 0 caps the fields of a row: the last one takes the rest of the line as
    /// it stands, commas and quotes included (UserInitData keeps JSON text there).
    /// </summary>
    public CsvData(string text, string keyColumn, int headerLines, int maxColumns)
    {
        List<List<string>> lines = ReadRecords(text, maxColumns);
        if (lines.Count == 0)
        {
            return;
        }
        List<string> names = lines[0].ConvertAll(n => n.Trim());
        PropertyInfo[] columns = new PropertyInfo[names.Count];
        for (int i = 0; i < names.Count; i++)
        {
            columns[i] = FindColumn(names[i]);
        }
        int keyIndex = names.IndexOf(keyColumn);
        for (int r = headerLines; r < lines.Count; r++)
        {
            List<string> cells = lines[r];
            if (IsBlank(cells))
            {
                continue;
            }
            T row = (T)Activator.CreateInstance(typeof(T));
            for (int c = 0; c < columns.Length; c++)
            {
                string cell = c < cells.Count ? cells[c] : string.Empty;
                if (columns[c] == null || (cell.Trim().Length == 0 && columns[c].PropertyType != typeof(string)))
                {
                    continue;
                }
                try
                {
                    columns[c].SetValue(row, Convert(cell, columns[c].PropertyType));
                }
                catch (Exception e)
                {
                    throw new FormatException(typeof(T).Name + " line " + (r + 1) + ", column " + names[c] + ": cannot read \"" + cell + "\" as " + columns[c].PropertyType.Name, e);
                }
            }
            _objects.Add(row);
            if (keyIndex >= 0 && keyIndex < cells.Count)
            {
                string key = KeyText(cells[keyIndex]);
                if (!_byKey.ContainsKey(key))
                {
                    _byKey.Add(key, row);
                }
            }
        }
    }

    /// <summary>
    /// The rows in file order. Callers may add or remove rows; GetObject keeps the rows it
    /// indexed when the table was read.
    /// </summary>
    public List<T> Objects
    {
        get { return _objects; }
    }

    public T this[int index]
    {
        get { return _objects[index]; }
    }

    public int Length
    {
        get { return _objects.Count; }
    }

    /// <summary>
    /// Does nothing: calling it only makes the caller's lazy table property read the table now.
    /// </summary>
    public void None()
    {
    }

    /// <summary>
    /// The first row whose key column equals key (an int, byte or other value compared by its
    /// number or text), or default when there is none.
    /// </summary>
    public T GetObject(object key)
    {
        return GetObject(key, false);
    }

    /// <summary>
    /// As GetObject(key); with logError set, a missing row is also reported as an error.
    /// </summary>
    public T GetObject(object key, bool logError)
    {
        T row;
        if (key != null && _byKey.TryGetValue(KeyText(System.Convert.ToString(key, CultureInfo.InvariantCulture)), out row))
        {
            return row;
        }
        if (logError)
        {
            Debug.LogError(typeof(T).Name + ": no row with key " + key);
        }
        return default(T);
    }

    /// <summary>
    /// Reads a grid of numbers: the first headerLines lines are skipped, and in every row the
    /// first startColumn cells (the row's label) are skipped. Result[row][column].
    /// </summary>
    public static T[][] ParseMatrix(string text, int startColumn, int headerLines)
    {
        List<List<string>> lines = ReadRecords(text, 0);
        List<T[]> rows = new List<T[]>();
        for (int r = headerLines; r < lines.Count; r++)
        {
            List<string> cells = lines[r];
            if (IsBlank(cells))
            {
                continue;
            }
            T[] row = new T[Math.Max(0, cells.Count - startColumn)];
            for (int c = 0; c < row.Length; c++)
            {
                string cell = cells[c + startColumn];
                row[c] = cell.Trim().Length == 0 ? default(T) : (T)Convert(cell, typeof(T));
            }
            rows.Add(row);
        }
        return rows.ToArray();
    }

    static PropertyInfo FindColumn(string name)
    {
        foreach (PropertyInfo p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (p.Name == name && p.CanWrite && p.IsDefined(typeof(CsvColumnAttribute), true))
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// Numbers compare by value ("07" and 7 are the same key), anything else by its text.
    /// </summary>
    static string KeyText(string s)
    {
        s = s.Trim();
        long n;
        if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
        {
            return n.ToString(CultureInfo.InvariantCulture);
        }
        return s;
    }

    static object Convert(string cell, Type type)
    {
        if (type == typeof(string))
        {
            return cell;
        }
        string s = cell.Trim();
        if (type.IsEnum)
        {
            return Enum.Parse(type, s, true);
        }
        if (type == typeof(bool))
        {
            if (s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            if (s == "0" || string.Equals(s, "false", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            return double.Parse(s, CultureInfo.InvariantCulture) != 0;
        }
        if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
        {
            Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            string[] parts = s.Split(ArraySeparators);
            IList list = type.IsArray ? (IList)Array.CreateInstance(element, parts.Length) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < parts.Length; i++)
            {
                object value = parts[i].Trim().Length == 0 ? (element.IsValueType ? Activator.CreateInstance(element) : string.Empty) : Convert(parts[i], element);
                if (type.IsArray)
                {
                    list[i] = value;
                }
                else
                {
                    list.Add(value);
                }
            }
            return list;
        }
        if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
        {
            return System.Convert.ChangeType(double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
        }
        // Whole-number types; a cell such as "2.0" is read as 2.
        long whole;
        if (!long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
        {
            whole = (long)double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        return System.Convert.ChangeType(whole, type, CultureInfo.InvariantCulture);
    }

    static bool IsBlank(List<string> cells)
    {
        return !cells.Exists(c => c.Trim().Length > 0);
    }

    /// <summary>
    /// Splits the text into records of fields, one per line. Quoted fields may hold commas,
    /// quotes ("") and line breaks.
    /// </summary>
    static List<List<string>> ReadRecords(string text, int maxColumns)
    {
        List<List<string>> records = new List<List<string>>();
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        int i = 0;
        if (text.Length > 0 && text[0] == '\uFEFF')
        {
            i = 1;
        }
        bool quoted = false;
        bool atFieldStart = true;
        while (i <= text.Length)
        {
            char ch = i < text.Length ? text[i] : '\n';
            if (quoted)
            {
                if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append('"');
                    i += 2;
                    continue;
                }
                if (i == text.Length)
                {
                    quoted = false;
                    continue;
                }
                if (ch == '"')
                {
                    quoted = false;
                }
                else
                {
                    field.Append(ch);
                }
                i++;
                continue;
            }
            if (atFieldStart && maxColumns > 0 && fields.Count == maxColumns - 1)
            {
                // The last allowed field: the rest of the line as it stands.
                int end = i;
                while (end < text.Length && text[end] != '\n' && text[end] != '\r')
                {
                    end++;
                }
                field.Append(text, i, end - i);
                i = end;
                atFieldStart = false;
                continue;
            }
            if (atFieldStart && ch == '"')
            {
                quoted = true;
                atFieldStart = false;
                i++;
                continue;
            }
            if (ch == ',')
            {
                fields.Add(field.ToString());
                field.Length = 0;
                atFieldStart = true;
            }
            else if (ch == '\n' || ch == '\r')
            {
                fields.Add(field.ToString());
                field.Length = 0;
                atFieldStart = true;
                records.Add(fields);
                fields = new List<string>();
                if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
            }
            else
            {
                field.Append(ch);
                atFieldStart = false;
            }
            i++;
        }
        return records;
    }
}
