#region Using Statements

using Microsoft.Xna.Framework;
using BombAvoider;

#endregion

#region Used to disable missing comment warnings, when in debug mode.
#pragma warning disable 1591
#endregion


/// <summary>
/// A bomber in desert colours.
/// </summary>
sealed class DesertBomber : Bomber
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DesertBomber"/> class.
    /// </summary>
    /// <param name="battlefield">The battlefield.</param>
    /// <param name="position">The position.</param>
    /// <param name="velocity">The velocity.</param>
    public DesertBomber(Battlefield battlefield, Vector2 position, Vector2 velocity)
        : base(position, velocity, VehicleModel.SingleBomberDesert)
    {
        // These Bomber fields are set after the base constructor, so they override whatever the
        // base set.
        this.battlefield = battlefield;
        bodyTileName = StringTable.a(68827847);
        baseSpeed = 800.0f;
        IsSuppressed();
        // The engage range and turn rate tune how close this variant gets and how fast it turns.
        EngageRange = 220.0f;
        Acceleration = 700.0f;
        TurnRate = 1.05f;
    }
}
