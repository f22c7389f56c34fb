/// <summary>
/// Unity layer indices used for hero and obstacle objects; Default is 0.
/// </summary>
public enum GameObjectLayerType
{
    Default = 0,
    Hero = 8,
    Obstacle = 14
}
