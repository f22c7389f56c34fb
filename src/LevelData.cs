/*
 * Holds one level's row: type and mech flag, zone and street naming and map placement, start and
 * vertical move range, quest objective columns, score thresholds, three recommended items and
 * heroes, damage, life and speed scales, end-slot prices, fighting values, fighter bomb tuning and
 * a trial role.
 */
using System;

/// <summary>
/// Numeric columns default to 0 and strings to null when a row leaves them unset.
/// </summary>
public class LevelData : DataBase
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int Type { get; set; }

    [CsvColumn]
    public bool IsMechLevel { get; set; }

    [CsvColumn]
    public string ZoneName { get; set; }

    [CsvColumn]
    public int ZoneId { get; set; }

    [CsvColumn]
    public string StreetName { get; set; }

    [CsvColumn]
    public int StreetIndex { get; set; }

    [CsvColumn]
    public int OpenLevel { get; set; }

    [CsvColumn]
    public string LevelTips { get; set; }

    [CsvColumn]
    public float StreetLocX { get; set; }

    [CsvColumn]
    public float StreetLocY { get; set; }

    [CsvColumn]
    public int StreetId { get; set; }

    [CsvColumn]
    public float StartX { get; set; }

    /// <summary>
    /// MoveRangeYMin and MoveRangeYMax are separate floats, so nothing here keeps Min at or below
    /// Max.
    /// </summary>
    [CsvColumn]
    public float MoveRangeYMin { get; set; }

    [CsvColumn]
    public float MoveRangeYMax { get; set; }

    [CsvColumn]
    public string QuestObjectiveType { get; set; }

    [CsvColumn]
    public float QuestObjectiveTarget { get; set; }

    [CsvColumn]
    public string StageQuestObjectiveTarget { get; set; }

    /// <summary>
    /// CameraRangeX, StageQuestObjectiveTarget and QuestObjectiveParam are strings, unlike the
    /// float QuestObjectiveTarget, so one column can hold several values as text.
    /// </summary>
    [CsvColumn]
    public string CameraRangeX { get; set; }

    [CsvColumn]
    public string QuestObjectiveParam { get; set; }

    [CsvColumn]
    public string QuestStatusTextFormat { get; set; }

    [CsvColumn]
    public float ScoreLife { get; set; }

    [CsvColumn]
    public int ScoreTime { get; set; }

    [CsvColumn]
    public float ScoreHitRate { get; set; }

    /// <summary>
    /// Recommend1 to 3 and RecommendHero1 to 3 are fixed triples, so a level names at most three of
    /// each.
    /// </summary>
    [CsvColumn]
    public int Recommend1 { get; set; }

    [CsvColumn]
    public int Recommend2 { get; set; }

    [CsvColumn]
    public int Recommend3 { get; set; }

    [CsvColumn]
    public int RecommendHero1 { get; set; }

    [CsvColumn]
    public int RecommendHero2 { get; set; }

    [CsvColumn]
    public int RecommendHero3 { get; set; }

    /// <summary>
    /// DamageScale, LifeScale and SpeedScale are floats that default to 0, not 1, if a row leaves
    /// them out.
    /// </summary>
    [CsvColumn]
    public float DamageScale { get; set; }

    [CsvColumn]
    public float LifeScale { get; set; }

    [CsvColumn]
    public float SpeedScale { get; set; }

    [CsvColumn]
    public string MissionTips { get; set; }

    /// <summary>
    /// Both end-slot prices are strings rather than ints, so a row can hold more than one price in
    /// each.
    /// </summary>
    [CsvColumn]
    public string EndSlotGoldPrice { get; set; }

    [CsvColumn]
    public string EndSlotGemPrice { get; set; }

    [CsvColumn]
    public int RecommendedFighting { get; set; }

    [CsvColumn]
    public int ExtraFighting { get; set; }

    /// <summary>
    /// Bomb start and cooldown times are floats while count and damage are ints.
    /// </summary>
    [CsvColumn]
    public float FighterStartBombTime { get; set; }

    [CsvColumn]
    public int FighterBombCount { get; set; }

    [CsvColumn]
    public float FighterBombCooldownTime { get; set; }

    [CsvColumn]
    public int FighterBombDamage { get; set; }

    [CsvColumn]
    public int TrialRoleId { get; set; }

    [CsvColumn]
    public int TrialRoleCount { get; set; }
}
