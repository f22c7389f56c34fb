/// <summary>
/// Two camera shake styles: interpolated shaking or frame-jumping shaking.
/// </summary>
public enum CameraShakeBehaviorType
{
    LerpShake = 1,
    JumpFrameShake = 2
}
