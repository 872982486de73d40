/*
 * Keeps reusable pools of short-lived game objects and draws them, with one heavy bomber type that
 * fires through a battlefield. SpriteList pools fade effects that all share one sprite, and draws
 * only the active ones that the camera can see. ProjectileList pools mines by kind and hands each
 * new mine the shared SpriteList. Renderable is a simple drawable whose Draw scales white by an
 * alpha value.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

/// <summary>
/// Pool of fade effects that all draw with one shared request; only tint and position change from
/// entry to entry.
/// </summary>
internal sealed class SpriteList : List<FadeEffect>
{
    private DrawRequest drawRequest;

    public SpriteList()
    {
        drawRequest = default(DrawRequest);
        // The tile is looked up once here, so every effect uses the same source rectangle.
        drawRequest.Texture = OptionsScreen.ShallowMaterial.Texture;
        // Passed to SpriteBatch.Draw as the scale, so sprites are drawn at 80 percent size.
        drawRequest.Origin = new Vector2(0.8f);
        drawRequest.SourceRect = new Rectangle?(OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68820008)).SourceRectangle);
        // Centres the sprite on its position: a 64x32 tile gives an offset of (32,16).
        drawRequest.Offset = new Vector2((float)drawRequest.SourceRect.Value.Width * 0.5f, (float)drawRequest.SourceRect.Value.Height * 0.5f);
        drawRequest.Rotation = 0f;
        drawRequest.Tint = Color.White;
    }

    /// <summary>
    /// Reuses the first inactive effect if there is one; the list only grows when all entries are
    /// active.
    /// </summary>
    public void Spawn(Vector2 position)
    {
        var effect = default(FadeEffect);
        using (var enumerator = GetEnumerator()) {
            while (enumerator.MoveNext()) {
                effect = enumerator.Current;
                if (!effect.IsActive) {
                    effect.Reset(position);
                    return;
                }
            }
        }
        Add(new FadeEffect(position));
    }

    public void Update(float elapsed)
    {
        for (var index = 0; index < Count; index++)
            if (base[index].IsActive)
                base[index].Update(elapsed);
    }

    public void Draw(float elapsed, SpriteBatch spriteBatch)
    {
        var index = default(int);
        // Culls by half the tile width, so for a 64-pixel tile an effect is drawn only if the
        // camera sees a 32-unit radius around it.
        for (index = 0; index < Count; index++)
            if (base[index].IsActive && GameWorld.Camera.OnScreen(base[index].Position, (float)drawRequest.SourceRect.Value.Width * 0.5f))
            {
                drawRequest.Tint = base[index].Tint;
                drawRequest.Position = base[index].Position;
                spriteBatch.Draw(drawRequest.Texture, drawRequest.Position, drawRequest.SourceRect, drawRequest.Tint, drawRequest.Rotation, drawRequest.Offset, drawRequest.Origin, SpriteEffects.None, 0f);
            }
    }
}

internal class Renderable
{
    public DrawRequest Params;
    public Vector2 Position;
    public Renderable()
    {
    }
    public virtual void Update(float elapsed) { }
    public virtual void Draw(float alpha, SpriteBatch spriteBatch)
    {
        var request = this.Params;
        // Color times alpha scales every channel, so an alpha of 0.5 gives white at half strength.
        request.Tint = Color.White * alpha;
        // A request that has text is drawn as a string with its font; without text, its texture is
        // drawn.
        if (request.Text != null)
            spriteBatch.DrawString(request.Font, request.Text, request.Position, request.Tint, request.Rotation, request.Offset, request.Origin, SpriteEffects.None, 0f);
        else
            spriteBatch.Draw(request.Texture, request.Position, request.SourceRect, request.Tint, request.Rotation, request.Offset, request.Origin, SpriteEffects.None, 0f);
    }
}

internal sealed class HeavyBomber : Bomber
{
    public HeavyBomber(Battlefield battlefield, Vector2 position, Vector2 direction) : base(position, direction, BombAvoider.VehicleModel.HeavyBomberSpace)
    {
        this.battlefield = battlefield;
        bodyTileName = StringTable.Get(68815158);
        shadowTileName = StringTable.Get(68815122);
        markerTileName = StringTable.Get(68815221);
        baseSpeed = 900f;
        this.IsSuppressed();
        EngageRange = 220f;
        Acceleration = 750f;
        TurnRate = 1.5f;
        // With one shot per burst and the remaining count starting full, the first burst is a
        // single shell.
        BurstSize = 1;
        BurstRemaining = BurstSize;
        ExplosionKind = MenuButton.ButtonKind.First;
    }

    protected override void Fire()
    {
        // The battlefield creates the shell at the bomber's current position, heading the same
        // way.
        battlefield.Spawn(Position, Heading, ProjectileKind.HeavyShell);
    }
}

internal sealed class ProjectileList : List<Mine>
{
    private SpriteList sprites;
    public ProjectileList(SpriteList sprites)
    {
        this.sprites = sprites;
    }
    /// <summary>
    /// Reuses an inactive mine only if its owner matches the requested kind, so each kind keeps its
    /// own set of spare mines.
    /// </summary>
    public void Spawn(Vector2 position, BombKind kind)
    {
        for (var index = 0; index < Count; index++)
        {
            var mine = base[index];
            if (!mine.isActive && mine.owner == kind)
            {
                mine.ResetAt(position);
                return;
            }
        }
        // A kind that is not listed here adds nothing when no spare mine was found.
        switch (kind)
        {
        case BombKind.Standard:
            base.Add(new SpawnedObject(sprites, position));
            break;
        case BombKind.Flame:
            base.Add(new HomingFlameEnemy(sprites, position));
            break;
        case BombKind.Seeker:
            base.Add(new Seeker(sprites, position));
            break;
        }
    }

    public void Update(float elapsed)
    {
        for (var index = 0; index < Count; index++)
        {
            var mine = base[index];
            if (mine.isActive)
                mine.Update(elapsed);
        }
    }

    public void Draw(float alpha, SpriteBatch spriteBatch)
    {
        for (var index = 0; index < Count; index++)
        {
            var mine = base[index];
            if (mine.isActive)
                mine.Draw(alpha, spriteBatch);
        }
    }

    /// <summary>
    /// Releases the sounds of every mine, whether it is active or not, without taking any mine out
    /// of the list.
    /// </summary>
    public void Reset()
    {
        for (var index = 0; index < Count; index++)
        {
            var mine = base[index];
            mine.ReleaseSounds();
        }
    }
}
