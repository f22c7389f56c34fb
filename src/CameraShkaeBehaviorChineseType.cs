/// <summary>
/// Chinese names for camera shake styles, matching CameraShakeBehaviorType values.
/// </summary>
public enum CameraShkaeBehaviorChineseType
{
    插值震动 = 1,
    跳帧震动 = 2
}
