/*
 * Configures an enemy on the MultiBomberSpace model, bound to a battlefield that spawns a
 * multi-bomb each time it fires. The constructor sets its tile names, calls ConstructLightAvoider,
 * and attaches one particle emitter that starts at the vehicle's position with a zero offset.
 */
using Microsoft.Xna.Framework;
using FloodedRenderEngine.SceneManager;
using BombAvoider;

internal sealed class MultiBomberEnemy : MultiBomber2
{
    public MultiBomberEnemy(Battlefield battlefield, Vector2 position, Vector2 direction)
        : base(position, direction, VehicleModel.MultiBomberSpace)
    {
        Spawner = battlefield;
        this.BodyTileName = StringTable.a(68825121);
        this.HighlightTileName = StringTable.a(68825149);
        this.HighlightTileName = StringTable.a(68825569);
        this.ConstructLightAvoider();
        this.ExplosionKind = 0;
        this.ShadowSprite.Origin = new Vector2(1f, 1f);
        this.Emitters = new FloodedRenderEngine.PersonalParticleEmittor[1];
        this.Emitters[0] = new FloodedRenderEngine.PersonalParticleEmittor(80f, ParticleEffectManager.GetParticleSystem(3), this.Position, Vector2.Zero, false);
        this.EmitterOffsets = new Vector2[1];
        this.EmitterOffsets[0] = new Vector2(0f, 0f);
    }

    protected override void Fire()
    {
        Spawner.Spawn(this.Position, this.Heading, ProjectileKind.MultiBomb);
    }
}
