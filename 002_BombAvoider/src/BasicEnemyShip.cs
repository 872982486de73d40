#region Used to disable missing comment warnings, when in debug mode.
#pragma warning disable 1591
#endregion


/// <summary>
/// Input handler of a basic enemy ship.
/// </summary>
public sealed class BasicEnemyShip : InputHandler
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BasicEnemyShip"/> class.
    /// </summary>
    public BasicEnemyShip()
    {
    }
}
