using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using FloodedRenderEngine.SceneManager;
using FloodedRenderEngine.SceneItems.TileGridClasses;
using FloodedRenderEngine.RenderItems;
using BombAvoider;

/// <summary>
/// Desert two-engine bomber; differs from the snow variant in plane tile and base speed.
/// </summary>
sealed class DesertDoubleBomber : Bomber
{
    #region Constructors

    public DesertDoubleBomber(Battlefield Gamescene, Vector2 Position, Vector2 Destination)
        : base(Position, Destination, VehicleModel.DoubleBomberDesert)
    {
        battlefield = Gamescene;

        bodyTileName = Strings.Tiles.Planes.BomberPlane2;
        shadowTileName = StringTable.Get(68813889);
        markerTileName = StringTable.Get(68813912);

        baseSpeed = 850f;
        // Called after baseSpeed is set so IsSuppressed picks up the 850 speed.
        IsSuppressed();

        EngageRange = 220f;
        Acceleration = 750f;
        TurnRate = 1.05f;


        // Two bombs per burst; BurstRemaining starts full so the first pass can drop both.
        BurstSize = 2;
        BurstRemaining = BurstSize;
    }

    #endregion

}
