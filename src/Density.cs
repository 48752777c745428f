/// <summary>
/// Declared by PlatformScript and not read; densities are set as numbers on each Level.
/// </summary>
public enum Density
{
}
