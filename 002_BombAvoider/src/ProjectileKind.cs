/// <summary>
/// Kind of hazard that Battlefield builds and pools; one value per hazard class.
/// </summary>
internal enum ProjectileKind
{
    Standard,
    Heavy,
    Mega,
    ShockWave,
    BlastMine,
    SpikeMine,
    ProximityMine,
    Particle,
    Blast,
    None,
    MuteKick = Standard,
    Bomb = Standard,
    TrainingMuteKick = Heavy,
    HeavyShell = Heavy,
    Hunting = Mega,
    MultiBomb = Mega,
    Chasing = ShockWave,
    Plasma = ShockWave,
    Bomber = BlastMine,
    TripleBomb = BlastMine,
    SpeedBomb = BlastMine,
    Dodger = SpikeMine,
    Mine = SpikeMine,
    DenseBomber = ProximityMine,
    SeaMine = ProximityMine,
    BombLayer = Particle,
    SmokeBomb = Particle,
    Helicopter = Blast,
    Rocket = Blast,
    Shell = Blast
}
