/// <summary>
/// Sound category of a cue; SoundManager takes it but does not use it.
/// </summary>
public enum SoundCue
{
    a,
    c,
    Effects = a,
    Effect = a,
    Explosion = a,
    Hazard = a,
    QuadBomber = a,
    Sound = a,
    ZapExplosion = a
}
