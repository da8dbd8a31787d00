/// <summary>
/// Unity tag names used by the scripts; compare with ToString() or ParseToString().
/// </summary>
public enum Tags
{
    Player,
    Enemy
}
