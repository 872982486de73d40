/// <summary>
/// Enemy vehicle of the triple-bomber model. Its constructor sets its tile names and its speed,
/// acceleration, turn and range tuning, and stores the Battlefield as its controller; on firing it
/// asks that controller to spawn a triple bomb at its own position and heading.
/// </summary>
internal sealed class BomberEnemy : TripleBomberVehicle {
  public BomberEnemy(Battlefield a, Microsoft.Xna.Framework.Vector2 b, Microsoft.Xna.Framework.Vector2 c) : base(b, c, BombAvoider.VehicleModel.TripleBomberSpace) {
    this.Controller = a;
    this.BodyTileName = StringTable.a(68822850);
    this.ShadowTileName = StringTable.a(68822176);
    this.WheelTileName = StringTable.a(68822149);
    this.BaseSpeed2 = 1000f;
    this.IsSuppressed();
    this.ExplosionKind = default(MenuButton.ButtonKind);
    this.CanLeadTarget = true;
    this.EngageRange = 150f;
    this.Acceleration = 750f;
    this.TurnRate = 1.5f;
  }

  protected override void Fire() {
    this.Controller.Spawn(this.Position, this.Heading, ProjectileKind.TripleBomb);
  }
}
