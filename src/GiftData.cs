/*
 * Holds one gift row: an int Type, a name, a TalkingDataID string, five gift slots each with a
 * type, amount and text, four free text columns, gem and money prices and a BuyID.
 */
using System;

public class GiftData:DataBase{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int Type { get; set; }

    [CsvColumn]
    public string Name { get; set; }
	
	[CsvColumn]
	public string TalkingDataID{get;set;}

    /// <summary>
    /// Slots 1 and 2 carry an extra ExtraData int; slots 3 to 5 have only type, amount and text.
    /// </summary>
    [CsvColumn]
    public int Gift1Type { get; set; }

    [CsvColumn]
    public int Gift1ExtraData { get; set; }

    [CsvColumn]
    public int Gift1Amount { get; set; }
	
	[CsvColumn]
	public string Gift1Text{get;set;}

    [CsvColumn]
    public int Gift2Type { get; set; }

    [CsvColumn]
    public int Gift2ExtraData { get; set; }

    [CsvColumn]
    public int Gift2Amount { get; set; }
	
	[CsvColumn]
	public string Gift2Text{get;set;}

    [CsvColumn]
    public int Gift3Type { get; set; }

    [CsvColumn]
    public int Gift3Amount { get; set; }
	
	[CsvColumn]
	public string Gift3Text{get;set;}

    [CsvColumn]
    public int Gift4Type { get; set; }

    [CsvColumn]
    public int Gift4Amount { get; set; }
	
	[CsvColumn]
	public string Gift4Text{get;set;}

    [CsvColumn]
    public int Gift5Type { get; set; }

    [CsvColumn]
    public int Gift5Amount { get; set; }
	
	[CsvColumn]
	public string Gift5Text{get;set;}

    [CsvColumn]
    public string Text1 { get; set; }

    [CsvColumn]
    public string Text2 { get; set; }

    [CsvColumn]
    public string Text3 { get; set; }

    [CsvColumn]
    public string Text4 { get; set; }
	
	/// <summary>
	/// PriceGem and Pricemoney differ in capitalization, and C# names are case-sensitive, so code
	/// using these properties must match each spelling as it stands.
	/// </summary>
	[CsvColumn]
	public int PriceGem{get;set;}
	
    [CsvColumn]
    public int Pricemoney { get; set; }

    [CsvColumn]
    public int BuyID { get; set; }
}
