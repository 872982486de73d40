/*
 * One-shot animator that sets up the attack waves for a single map. Its first Update clears
 * IsRunning and returns false. When the current map name matches one string table entry, it
 * appends three preset waves to GameWorld.AttackWaves; on any other map it adds nothing.
 */
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;

internal sealed class WaveSpawner : Animator {
  public WaveSpawner() {
  }

  public override bool Update(float a) {
    this.IsRunning = false;
    if (GameWorld.CurrentMap.Name == StringTable.a(68817785)) {
      // Each call appends, so running Update again on the same map would add all three waves a
      // second time.
      WaveGroup wave = new WaveGroup();
      wave.AddItem(new VehicleSpawn(6, 0.0f, BombAvoider.VehicleModel.TripleBomberSpace));
      wave.AddItem(new VehicleSpawn(6, 15f, BombAvoider.VehicleModel.QuadBomberSpace));
      GameWorld.AttackWaves.Add(wave);
      wave = new WaveGroup();
      wave.AddItem(new VehicleSpawn(4, 0.0f, BombAvoider.VehicleModel.TripleBomberSpace));
      wave.AddItem(new VehicleSpawn(2, 15f, BombAvoider.VehicleModel.MultiBomberSpace));
      wave.AddItem(new VehicleSpawn(3, 15f, BombAvoider.VehicleModel.QuadBomberSpace));
      wave.AddItem(new VehicleSpawn(3, 25f, BombAvoider.VehicleModel.SpeedBomberSpace));
      GameWorld.AttackWaves.Add(wave);
      // The third wave has the most entries and is the only one with helicopter and heavy bomber
      // spawns.
      wave = new WaveGroup();
      wave.AddItem(new VehicleSpawn(5, 0.0f, BombAvoider.VehicleModel.SpeedBomberSpace));
      wave.AddItem(new VehicleSpawn(4, 20f, BombAvoider.VehicleModel.TripleBomberSpace));
      wave.AddItem(new VehicleSpawn(1, 25f, BombAvoider.VehicleModel.HelicopterSpace));
      wave.AddItem(new VehicleSpawn(3, 30f, BombAvoider.VehicleModel.MultiBomberSpace));
      wave.AddItem(new VehicleSpawn(3, 30f, BombAvoider.VehicleModel.HeavyBomberSpace));
      GameWorld.AttackWaves.Add(wave);
    }
    return false;
  }
}
