/// <summary>
/// Layer categories for HUD panels, from Main and Nest through middle, dialog, tip and several
/// special layers up to HudPlotDirector; values run 0 to 23.
/// </summary>
public enum HudLevelType
{
    None = 0,
    Main = 1,
    Nest = 2,
    Middle1 = 3,
    Middle2 = 4,
    Dialog1 = 5,
    Dialog2 = 6,
    Tips = 7,
    Espeial1 = 8,
    BuyTips = 9,
    AwardTips = 10,
    Epecial2 = 11,
    HudLoading = 12,
    Especial_HuoDong = 13,
    Especial_GongGao = 14,
    Especial_JieSuan = 15,
    HudDialog = 16,
    HudRegist = 17,
    HudPlot = 18,
    Especial_3 = 19,
    Fight_Especial = 20,
    Especial_4 = 21,
    FashionBuy = 22,
    HudPlotDirector = 23
}
