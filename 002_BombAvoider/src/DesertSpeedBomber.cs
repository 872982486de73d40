/*
 * Builds a TripleBomberVehicle preset for the SpeedBomberDesert model, bound to the given
 * battlefield as its controller. The constructor sets tile names, speed, firing, turning and
 * retreat tuning.
 */
using FarseerPhysics.Collision;
using FarseerPhysics.Common;
using FarseerPhysics.Controllers;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision.Shapes;

using FloodedRenderEngine;
using FloodedRenderEngine.Drawing;
using FloodedRenderEngine.SceneManager;

using BombAvoider;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

sealed class DesertSpeedBomber : TripleBomberVehicle
{
    public DesertSpeedBomber(Battlefield battlefield, Vector2 position, Vector2 direction)
        : base(position, direction, VehicleModel.SpeedBomberDesert)
    {
        Controller = battlefield;
        BodyTileName = "SBD_baseBody";
        ShadowTileName = "SBD_turret";
        WheelTileName = "SBD_cannon";
        // BaseSpeed2 (1500) is set alongside Acceleration (1200) further down.
        BaseSpeed2 = 1500f;

        IsSuppressed();

        EngageRange = 100f;
        ShotInterval = 0.1f;
        TurnRate = 2f;

        RetreatDistance = 100f;
        ReengageDistance = 300f;
        Acceleration = 1200f;

        // These values are set in the constructor body, which runs after the base constructor, so
        // they replace anything the base assigned to the same members.
        CanLeadTarget = true;
    }
}
