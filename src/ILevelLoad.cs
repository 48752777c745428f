/// <summary>
/// Implemented by every script that sets itself up from the level LevelEditor raises at Start.
/// </summary>
public interface ILevelLoad
{
    void OnLevelLoad(Level level);
}
