/// <summary>
/// Values index PowerupScript's pools and prefabs, one per powerup the player can pick up.
/// </summary>
public enum PowerUpType
{
    UMBRELLA,
    PICNIC,
    GLIDER,
    CHEST,
    ROCKET,
    PIGGYBANK
}
