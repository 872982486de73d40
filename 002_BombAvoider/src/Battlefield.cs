/*
 * Keeps a pool of hazards that is reused by kind. Spawn first revives an inactive hazard of the
 * requested kind and constructs a new one only when none is free, so the list never shrinks.
 * Update and Draw touch only active hazards each frame. UpdateAll calls Reset on every entry,
 * whatever its state.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


internal sealed class Battlefield : List<HazardBase>
{
    SpriteList sprites;

    public Battlefield(SpriteList spriteList)
    {
        this.sprites = spriteList;
    }

    public void Spawn(Vector2 vector, float num, ProjectileKind type)
    {
        // A free entry must match on both IsActive and Kind, so a spent Helicopter projectile is
        // never reused for a MuteKick request. The first match wins and the method returns at
        // once.
        foreach (HazardBase current in this)
        {
            if (!current.IsActive && current.Kind == type)
            {
                current.Spawn(vector, num);
                return;
            }
        }
        // A kind with no case below adds nothing, so that request is silently dropped.
        switch (type)
        {
            case ProjectileKind.MuteKick:
                Add(new StandardBomb(sprites, vector, num));
                break;
            case ProjectileKind.TrainingMuteKick:
                Add(new HeavyBomb(sprites, vector, num));
                break;
            case ProjectileKind.Hunting:
                Add(new MegaBomb(sprites, vector, num));
                break;
            case ProjectileKind.Chasing:
                Add(new ShockWaveBlast(sprites, vector, num));
                break;
            case ProjectileKind.Bomber:
                Add(new BlastMine(sprites, vector, num));
                break;
            case ProjectileKind.Dodger:
                Add(new SpikeMine(sprites, vector, num));
                break;
            case ProjectileKind.DenseBomber:
                Add(new ProximityHazard(sprites, vector, num));
                break;
            case ProjectileKind.BombLayer:
                Add(new ParticleHazard(sprites, vector, num));
                break;
            case ProjectileKind.Helicopter:
                Add(new Obstacle(sprites, vector, num));
                break;
        }
    }

    public void Update(float num)
    {
        foreach (HazardBase current in this)
        {
            if (current.IsActive)
            {
                current.Tick(num);
            }
        }
    }

    public void Draw(float num, SpriteBatch spriteBatch)
    {
        foreach (HazardBase current in this)
        {
            if (current.IsActive)
            {
                current.Render(num, spriteBatch);
            }
        }
    }

    /// <summary>
    /// Unlike Update and Draw, this does not check IsActive, so inactive pooled hazards are reset
    /// too.
    /// </summary>
    public void UpdateAll()
    {
        foreach (HazardBase current in this)
        {
            current.Reset();
        }
    }
};
