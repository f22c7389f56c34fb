/// <summary>
/// The AiId a duel robot uses per card grade, one row per PvP rank tier (ParagraphData Id).
/// </summary>
public class PvpRobotAIData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int S_AI { get; set; }

    [CsvColumn]
    public int A_AI { get; set; }

    [CsvColumn]
    public int B_AI { get; set; }

    [CsvColumn]
    public int C_AI { get; set; }
}
