using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;
using BombAvoiderData;

/// <summary>
/// Holds an achievement id and whether it is unlocked (active) and locked.
/// </summary>
public sealed class ItemSlot
{
    public bool IsActive;
    public bool IsLocked;
    public AchievementId definition;
    public ItemSlot(AchievementId id, bool isActive, bool isLocked)
    {
        definition = id;
        IsActive = isActive;
        IsLocked = isLocked;
    }
}
