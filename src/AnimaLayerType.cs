/// <summary>
/// Animation layer choices: default, upper or lower.
/// </summary>
public enum AnimaLayerType
{
    Default = 0,
    UpperLayer = 1,
    LowerLayer = 2
}
