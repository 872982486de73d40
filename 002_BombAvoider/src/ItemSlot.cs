using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;
using BombAvoiderData;

/// <summary>
/// Holds an achievement id. The two flags passed to the constructor are not stored in IsActive or
/// IsLocked.
/// </summary>
public sealed class ItemSlot
{
    public bool IsActive;
    public bool IsLocked;
    public AchievementId definition;
    public ItemSlot(AchievementId id, bool isActive, bool isLocked)
    {
        definition = id;
    }
}
