/// <summary>
/// Hero roles: main role at 0 or assistant at 1.
/// </summary>
public enum HeroType
{
    MainRole = 0,
    Assistant = 1
}
