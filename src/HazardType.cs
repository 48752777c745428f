/// <summary>
/// Values index EnemyScript's pools and prefabs; None marks an empty slot.
/// </summary>
public enum HazardType
{
    Seagull = 0,
    Trash = 1,
    Dog = 2,
    Tornado = 3,
    Yodeler = 4,
    Aliens = 5,
    None = 6
}
