/*
 * Plain data holder that pairs an AchievementId kind with a name, label, index and texture; the
 * constructor only copies its arguments into the public fields.
 */
using System;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;
using BombAvoiderData;

public sealed class PropDefinition
{
    public AchievementId Kind;
    public Texture2D Texture;
    public int Index;
    public string Name;
    public string Label;
    public PropDefinition(AchievementId kind, string name, string label, int index, Texture2D texture)
    {
        Kind = kind;
        Name = name;
        Label = label;
        Index = index;
        Texture = texture;
    }
}
