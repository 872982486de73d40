/*
 * A mine that is drawn as two rings spinning in opposite directions and that drifts toward the
 * player once the player is close. Update runs the base mine logic first and skips movement once
 * the mine is no longer active. Within 200 units of the player it sets the physics body's velocity
 * toward the player, faster the closer the player gets. Outside that range it stops the body.
 */
using System;

using FloodedRenderEngine.SceneItems.TileGridClasses;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

/// <summary>
/// A mine that drifts towards the player when the player comes near.
/// </summary>
internal sealed class Seeker : Mine
{
    private DrawRequest outerRing;
    private DrawRequest innerRing;

    public Seeker(SpriteList list, Vector2 Location) : base(list, Location, BombKind.Seeker, StringTable.a(68826520), StringTable.a(68819790))
    {
        MaterialTile ringTile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68826605));
        this.outerRing = default(DrawRequest);
        this.outerRing.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.outerRing.Offset = new Vector2(ringTile.SourceRectangle.Width * 0.5f, ringTile.SourceRectangle.Height * 0.5f);
        this.outerRing.IsLayered = false;
        this.outerRing.Tint = Color.White;
        // Draw passes Offset as the rotation origin and this value as the scale, so the outer ring
        // is drawn at 0.8 size around its centre.
        this.outerRing.Origin = new Vector2(0.8f);
        this.outerRing.SourceRect = ringTile.SourceRectangle;

        ringTile = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68826605));
        this.innerRing = default(DrawRequest);
        this.innerRing.Texture = OptionsScreen.ShallowMaterial.Texture;
        this.innerRing.Offset = new Vector2(ringTile.SourceRectangle.Width * 0.5f, ringTile.SourceRectangle.Height * 0.5f);
        this.innerRing.IsLayered = false;
        this.innerRing.Tint = Color.Red;
        // The inner ring is drawn at half scale.
        this.innerRing.Origin = new Vector2(0.5f);
        this.innerRing.SourceRect = ringTile.SourceRectangle;

        // Matches the outer ring's 0.8 drawing scale, so the half-width follows the ring as it
        // appears on screen.
        this.halfWidth = ringTile.SourceRectangle.Width * 0.5f * 0.8f;
    }

    public override void Update(float elapsedSeconds)
    {
        base.Update(elapsedSeconds);
        if (!this.isActive)
        {
            return;
        }

        //move towards the player when near
        if (Vector2.Distance(this.pixelPosition, GameWorld.Player.GetPixelPosition()) < 200f)
        {
            Vector2 towardsPlayer = new Vector2(GameWorld.Player.GetPixelPosition().X - this.pixelPosition.X, GameWorld.Player.GetPixelPosition().Y - this.pixelPosition.Y);
            towardsPlayer.Normalize();
            // Speed grows as the gap shrinks: at a distance of 100 it is (200 - 100) * 0.07 = 7,
            // and at 190 it is 0.7.
            this.body.LinearVelocity = towardsPlayer * (200f - Vector2.Distance(this.pixelPosition, GameWorld.Player.GetPixelPosition())) * 0.07f;
            return;
        }

        // Out of range the drift stops at once instead of coasting.
        if (this.body.LinearVelocity.Length() > 0f)
        {
            this.body.LinearVelocity = Vector2.Zero;
        }
    }

    public override void Draw(float elapsedSeconds, SpriteBatch renderer)
    {
        if (this.isOnScreen)
        {
            this.outerRing.Position = this.pixelPosition;
            // The two rings rotate in opposite directions by the shared OptionsScreen.Offset
            // angle.
            this.outerRing.Rotation = -OptionsScreen.Offset;
            renderer.Draw(this.outerRing.Texture, this.outerRing.Position, this.outerRing.SourceRect, this.outerRing.Tint, this.outerRing.Rotation, this.outerRing.Offset, this.outerRing.Origin, SpriteEffects.None, 0f);

            this.innerRing.Position = this.pixelPosition;
            this.innerRing.Rotation = OptionsScreen.Offset;
            renderer.Draw(this.innerRing.Texture, this.innerRing.Position, this.innerRing.SourceRect, this.innerRing.Tint, this.innerRing.Rotation, this.innerRing.Offset, this.innerRing.Origin, SpriteEffects.None, 0f);
        }
        base.Draw(elapsedSeconds, renderer);
    }
}
