using System;

/// <summary>
/// Marks a row property that CsvData fills from the CSV column of the same name.
/// </summary>
[AttributeUsage(AttributeTargets.Property, Inherited = true)]
public class CsvColumnAttribute : Attribute
{
}
