/// <summary>
/// Wave sizes a level can use; PlatformScript maps each to a scale range.
/// </summary>
public enum WaveType
{
    VerySmall,
    Small,
    Medium,
    Large,
    VeryLarge
}
