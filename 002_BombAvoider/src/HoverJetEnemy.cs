/*
 * Configures an enemy vehicle on the HoverJetDesert model and gives it its own health-bar drawing
 * and firing. The constructor binds the vehicle to a battlefield, picks its tile names and sets
 * its speed, range, shot interval, turning and retreat tuning. Fire asks that same battlefield to
 * spawn a rocket at the vehicle's position and heading.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using BombAvoider;

internal sealed class HoverJetEnemy : TripleBomberVehicle
{
    public HoverJetEnemy(Battlefield battlefield, Vector2 position, Vector2 direction)
        : base(position, direction, VehicleModel.HoverJetDesert)
    {
        Controller = battlefield;
        this.BodyTileName = StringTable.a(68826274);
        this.ShadowTileName = StringTable.a(68826247);
        base.WheelTileName = StringTable.a(68826341);
        this.BaseSpeed2 = 700f;
        this.IsSuppressed();
        this.EngageRange = 70f;
        ShotInterval = 0.1f;
        this.TurnRate = 2f;
        this.RetreatDistance = 100f;
        this.ReengageDistance = 300f;
        Acceleration = 175f;
    }

    /// <summary>
    /// Places the bar 17 units to one side of the vehicle. The vector (-1, 0) is rotated by Heading
    /// plus a quarter turn, so at Heading 0 the offset is (0, -17). The Offset field is passed in
    /// the origin slot of SpriteBatch.Draw, and the Origin field in the scale slot.
    /// </summary>
    protected override void DrawHealthBar(SpriteBatch spriteBatch)
    {
        Vector2 vector = new Vector2(-1f, 0f);
        Matrix rotation = Matrix.CreateRotationZ(this.Heading + 1.5707964f);
        Vector2 vector2 = Vector2.Transform(vector, rotation);
        Vector2 vector3 = new Vector2(vector2.X * 17f, vector2.Y * 17f);
        this.HealthBarBack.Position = this.Position + vector3;
        this.HealthBarBack.Rotation = this.Heading + 1.5707964f;
        this.HealthBarBack.Offset = new Vector2(0.5f);
        this.HealthBarBack.Origin = new Vector2(22f, 9f);
        spriteBatch.Draw(this.HealthBarBack.Texture, this.HealthBarBack.Position, this.HealthBarBack.SourceRect, this.HealthBarBack.Tint, this.HealthBarBack.Rotation, this.HealthBarBack.Offset, this.HealthBarBack.Origin, SpriteEffects.None, 0f);
        this.HealthBarFill.Position = this.Position + vector3;
        this.HealthBarFill.Rotation = this.Heading + 1.5707964f;
        this.HealthBarFill.Offset = new Vector2(0.5f);
        // The fill's horizontal scale follows the health fraction, so at half health it is 10
        // against the back's 22. Its tint blends from red at zero health to green at full health.
        this.HealthBarFill.Origin = new Vector2(20f * (Health / MaxHealth), 7f);
        this.HealthBarFill.Tint = Color.Lerp(Color.Red, Color.Green, Health / MaxHealth * 1f);
        spriteBatch.Draw(this.HealthBarFill.Texture, this.HealthBarFill.Position, this.HealthBarFill.SourceRect, this.HealthBarFill.Tint, this.HealthBarFill.Rotation, this.HealthBarFill.Offset, this.HealthBarFill.Origin, SpriteEffects.None, 0f);
    }

    protected override void Fire()
    {
        Controller.Spawn(this.Position, this.Heading, ProjectileKind.Rocket);
    }
}
