/// <summary>
/// Describes one gift bag row: type, names and description, picture and CG strings, sprite names, a
/// Reward string, a float Discount, flags, a CARD_LEVEL, a BuyId, UI position strings and float CG
/// placement values.
/// </summary>
public class GiftBagData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public GiftBagType GiftBagType { get; set; }

    [CsvColumn]
    public string Name { get; set; }

	[CsvColumn]
	public string NameNoIp{get;set;}
	
    [CsvColumn]
    public string Descript { get; set; }
	
	[CsvColumn]
	public string Pic { get; set; }
	
	[CsvColumn]
	public string CG { get; set; }

	[CsvColumn]
	public string CGNoIp{get;set;}
	
    [CsvColumn]
    public string NameSprite { get; set; }

    [CsvColumn]
    public string NameNoIpSprite { get; set; }

    /// <summary>
    /// NameSpritePos, ButtonPos and CloseBtnPos are single strings, unlike CGPosX and CGPosY, which
    /// are separate floats.
    /// </summary>
    [CsvColumn]
    public string NameSpritePos { get; set; }

    [CsvColumn]
    public string Reward { get; set; }

    [CsvColumn]
    public float Discount { get; set; }

    /// <summary>
    /// DoubleByFirst, OnlyBuyOnceEveryDay and IsXiYou are bools, so each column can only be true or
    /// false once read.
    /// </summary>
    [CsvColumn]
    public bool DoubleByFirst { get; set; }

    [CsvColumn]
    public CARD_LEVEL Level { get; set; }

    [CsvColumn]
    public bool OnlyBuyOnceEveryDay { get; set; }

    [CsvColumn]
    public int BuyId { get; set; }

    [CsvColumn]
    public string ButtonPos { get; set; }

    [CsvColumn]
    public string CloseBtnPos { get; set; }

    [CsvColumn]
    public bool IsXiYou { get; set; }

    [CsvColumn]
    public int AutoUnlockWuGong { get; set; }
	
	/// <summary>
	/// CGPosX, CGPosY and CGScale are floats and default to 0 when a row sets nothing, which would
	/// give a CG scale of zero.
	/// </summary>
	[CsvColumn]
	public float CGPosX{get;set;}
	
	[CsvColumn]
	public float CGPosY{get;set;}
	
	[CsvColumn]
	public float CGScale{get;set;}
}
