/// <summary>
/// Camera filter effects: invert, wave or radial blur; None is 0.
/// </summary>
public enum CameraFilterType
{
    None = 0,
    Invert = 1,
    Wave = 2,
    BlurRadial = 3
}
