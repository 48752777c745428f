/// <summary>
/// Values index GameMusicScript.lvlClips.
/// </summary>
public enum MusicTheme
{
    Ocean
}
