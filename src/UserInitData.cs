/*
 * Data row whose three CsvColumn-marked properties hold an id, a description and JSON text.
 */
using UnityEngine;

public class UserInitData : DataBase
{
    public UserInitData()
    {

    }
    [CsvColumn]
    public int Id { get; set; }
    [CsvColumn]
    public string Descript { get; set; }
    [CsvColumn]
    public string JsonData { get; set; }

}
