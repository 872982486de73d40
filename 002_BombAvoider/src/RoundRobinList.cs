/// <summary>
/// Side of the intro smoke
/// </summary>
public enum IntroSmokeSide
{
    /// <summary>
    /// Intro smoke left
    /// </summary>
    IntroSmokeLeft = 0,

    /// <summary>
    /// Intro smoke right
    /// </summary>
    IntroSmokeRight = 1
}

/// <summary>
/// Particle type enum
/// </summary>
public enum ParticleKind
{
    /// <summary>
    /// The particle system to aid kit picking
    /// </summary>
    Aidkit = 0,

    /// <summary>
    /// The particle system to display car explosion
    /// </summary>
    CarExplosion2 = 1,

    /// <summary>
    /// The particle system to display ship smoke
    /// </summary>
    ShipSmoke = 2,

    /// <summary>
    /// The particle system to display ship smoke
    /// </summary>
    ShipSpaceSmoke = 3,

    /// <summary>
    /// The particle system to displays missile fire
    /// </summary>
    MissileFire = 4,

    /// <summary>
    /// The particle system to displays missile smoke
    /// </summary>
    MissileSmoke = 5,

    /// <summary>
    /// The particle system to displays explosion
    /// </summary>
    Explosion = 6,

    /// <summary>
    /// The particle system to displays explosion
    /// </summary>
    ExplosionSmoke = 7,

    /// <summary>
    /// The particle system to displays car dust smoke
    /// </summary>
    CarDustSmoke = 8,

    /// <summary>
    /// The particle system to displays car dust smoke
    /// </summary>
    CarDustSmokeSnow = 9,

    /// <summary>
    /// The particle system to displays car dust smoke
    /// </summary>
    CarDustSmokeDesert = 10,

    /// <summary>
    /// The particle system to displays car dust smoke
    /// </summary>
    CarDustSmokeSpace = 11,

    /// <summary>
    /// The particle system to displays car exhaust smoke
    /// </summary>
    CarExhaustSmoke = 12,

    /// <summary>
    /// The particle system to display car boost fire
    /// </summary>
    CarBoost = 13,

    /// <summary>
    /// The particle system to displaying emp shockwave
    /// </summary>
    EMPShockwave = 14,

    /// <summary>
    /// The particle system to displaying emp big shockwave
    /// </summary>
    EMPBigShockwave = 15,

    /// <summary>
    /// The particle system to displaying hunter plane mine engine smoke
    /// </summary>
    HunterMineEngine = 16,

    /// <summary>
    /// The particle system to displaying plasma explosion
    /// </summary>
    PlasmaPlosion = 17,

    /// <summary>
    /// The particle system to display heavy plasma explosion
    /// </summary>
    PlasmaPlosionHeavy = 18
}
