#region Using Statements

using Microsoft.Xna.Framework;
using BombAvoider;

#endregion

#region Used to disable missing comment warnings, when in debug mode.
#pragma warning disable 1591
#endregion


/// <summary>
/// A space plane that drops off supplies.
/// </summary>
sealed class DropOffPlane3 : DropOffPlane2
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DropOffPlane3"/> class.
    /// </summary>
    /// <param name="position">The position.</param>
    /// <param name="velocity">The velocity.</param>
    public DropOffPlane3(Vector2 position, Vector2 velocity)
        : base(position, velocity, VehicleModel.DropOffSpacePlane)
    {
        // The tile names are assigned after the base constructor has run, replacing the base
        // values.
        PrimaryTileName = StringTable.a(68814275);
        SecondaryTileName = StringTable.a(68814301);
        IsSuppressed();
    }
}
