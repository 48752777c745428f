/// <summary>
/// How a level is won; Level.Amount is read by this type.
/// </summary>
public enum GoalType
{
    GetToEnd,
    CollectNumCoins,
    BounceNumWaves
}
