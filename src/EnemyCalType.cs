/// <summary>
/// How enemies are gathered: by box collider or all enemies.
/// </summary>
public enum EnemyCalType
{
    None = 0,
    BoxColliderr = 1,
    AllEnemy = 2
}
