/*
 * Pairs a dynamic Farseer body with a tile sprite and an optional shadow, converting between
 * pixels and simulation units at 16 pixels per unit. The constructor sizes the body from the tile
 * and calls Place. Update adjusts damping to the ground material under the crate while the body is
 * awake. Draw skips off-screen crates and draws the shadow before the sprite, and Deactivate
 * disables the body until Place brings it back.
 */
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;
using BombAvoiderData;

internal sealed class PhysicsCrate
{
    private Body body;
    private DrawRequest sprite;
    private DrawRequest shadowSprite;
    private bool hasShadow;
    private int tileIndex;
    public bool IsActive;
    public string TileName;
    private string shadowTileName;
    private int groundType = -1;

    public PhysicsCrate(Vector2 position, string tileName, string shadowName)
    {
        TileName = tileName;
        shadowTileName = shadowName;
        FloodedRenderEngine.SceneItems.TileGridClasses.MaterialTile materialTile = OptionsScreen.ShallowMaterial.GetTileByName(tileName);
        tileIndex = materialTile.TileIndex;
        // Body size is the tile size in pixels divided by 16, so a 32 × 48 tile gives a 2 × 3
        // body. The density of 1 is superseded by the fixed mass of 6 set below.
        body = BodyFactory.CreateRectangle(BombAvoiderGame.physicsWorld, materialTile.SourceRectangle.Width / 16f, materialTile.SourceRectangle.Height / 16f, 1f, Vector2.Zero);
        body.BodyType = BodyType.Dynamic;
        body.Restitution = 0.5f;
        body.Friction = 0.1f;
        body.Mass = 6f;
        // Damping scales with the average side length in integer pixels: sides of 32 and 48 give
        // 40, so angular damping is 4 and linear damping about 2.67.
        float num = (materialTile.SourceRectangle.Width + materialTile.SourceRectangle.Height) / 2;
        body.AngularDamping = num / 10f;
        body.LinearDamping = num / 15f;
        body.IgnoreGravity = true;
        body.CollidesWith = Category.All;
        body.CollisionCategories = Category.Cat2;
        sprite = default(DrawRequest);
        sprite.Texture = OptionsScreen.ShallowMaterial.Texture;
        sprite.Offset = new Vector2((float)materialTile.SourceRectangle.Width * 0.5f, (float)materialTile.SourceRectangle.Height * 0.5f);
        sprite.IsLayered = false;
        sprite.Tint = Color.White;
        sprite.Origin = new Vector2(1f);
        sprite.SourceRect = materialTile.SourceRectangle;
        // A shadow is built only for a name longer than one character.
        if (shadowName != null && shadowName.Length > 1)
        {
            materialTile = OptionsScreen.ShallowMaterial.GetTileByName(shadowName);
            shadowSprite = default(DrawRequest);
            shadowSprite.Texture = OptionsScreen.ShallowMaterial.Texture;
            shadowSprite.Offset = new Vector2((float)materialTile.SourceRectangle.Width * 0.5f, (float)materialTile.SourceRectangle.Height * 0.5f);
            shadowSprite.IsLayered = false;
            shadowSprite.Tint = Color.White;
            shadowSprite.Origin = new Vector2(1f);
            shadowSprite.SourceRect = materialTile.SourceRectangle;
            hasShadow = true;
        }
        else
        {
            hasShadow = false;
        }
        Place(position);
    }
    
    /// <summary>
    /// Reactivates the crate at a pixel position: resets rotation, enables the body, clears its
    /// velocities and re-samples the ground so damping fits the new spot.
    /// </summary>
    public void Place(Vector2 position)
    {
        IsActive = true;
        Vector2 simPosition = position / 16f;
        body.Position = simPosition;
        body.Rotation = 0f;
        body.Enabled = true;
        body.ResetDynamics();
        Vector2 vector2 = body.Position * 16f;
        sprite.Position = vector2;
        UpdateDamping();
    }
    
    /// <summary>
    /// Samples the ground-material grid at half-tile resolution; with 64-pixel tiles, a crate at
    /// pixel (80, 48) reads block (2, 1). The grid is read only when it has more than 10 entries
    /// and both indices are above 0 and below twice the map size; otherwise type 0 is used. Type 1
    /// halves both dampings. groundType starts at −1, so the first call always applies damping, and
    /// later calls change it only on a new type.
    /// </summary>
    private void UpdateDamping()
    {
        int num = 0;
        if (GameWorld.CurrentMap.GroundMaterialBlocks.Length > 10)
        {
            Point blockSize = new Point(GameWorld.CurrentMap.TileSize.X / 2, GameWorld.CurrentMap.TileSize.Y / 2);
            Point block = new Point((int)(body.Position.X * 16f / (float)blockSize.X), (int)(body.Position.Y * 16f / (float)blockSize.Y));
            if (block.X > 0 && block.X < GameWorld.CurrentMap.MapDimensions.X * 2 && block.Y > 0 && block.Y < GameWorld.CurrentMap.MapDimensions.Y * 2)
            {
                num = GameWorld.CurrentMap.GroundMaterialBlockTiles[block.X, block.Y];
            }
        }
        if (num != groundType)
        {
            float num2 = (sprite.SourceRect.Value.Width + sprite.SourceRect.Value.Height) / 2;
            if (num == 1)
            {
                body.AngularDamping = num2 / 20f;
                body.LinearDamping = num2 / 30f;
            }
            else
            {
                body.AngularDamping = num2 / 10f;
                body.LinearDamping = num2 / 15f;
            }
            groundType = num;
        }
    }
    
    public void Update(float elapsed)
    {
        if (!IsActive)
        {
            return;
        }
        // Damping is re-sampled only while the body is awake, since a sleeping body does not move.
        if (body.Awake)
        {
            UpdateDamping();
        }
    }
    
    public void Draw(float elapsed, SpriteBatch spriteBatch)
    {
        Vector2 vector2 = body.Position * 16f;
        // Skips drawing unless Camera.OnScreen accepts the pixel position with half the sprite
        // width as radius.
        if (!GameWorld.Camera.OnScreen(vector2, sprite.SourceRect.Value.Width * 0.5f))
        {
            return;
        }
        if (hasShadow)
        {
            shadowSprite.Tint = Color.White;
            // The shadow sits 5 pixels left and down and is drawn first so the crate covers it;
            // both draws subtract a quarter turn from the body rotation.
            shadowSprite.Position = vector2 + new Vector2(-5f, 5f);
            shadowSprite.Rotation = body.Rotation - 1.5707964f;
            spriteBatch.Draw(shadowSprite.Texture, shadowSprite.Position, shadowSprite.SourceRect, shadowSprite.Tint, shadowSprite.Rotation, shadowSprite.Offset, shadowSprite.Origin, SpriteEffects.None, 0f);
        }
        sprite.Position = vector2;
        sprite.Rotation = body.Rotation - 1.5707964f;
        spriteBatch.Draw(sprite.Texture, sprite.Position, sprite.SourceRect, sprite.Tint, sprite.Rotation, sprite.Offset, sprite.Origin, SpriteEffects.None, 0f);
    }
    
    /// <summary>
    /// Disabling the body takes it out of the simulation until Place enables it again.
    /// </summary>
    public void Deactivate()
    {
        IsActive = false;
        body.Enabled = false;
    }
}
