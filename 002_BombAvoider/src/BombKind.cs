/// <summary>
/// Kind of mine that ProjectileList builds and pools.
/// </summary>
internal enum BombKind
{
    Standard,
    Flame,
    Seeker,
    a = Standard,
    Mine = Standard,
    Desert = Flame
}
