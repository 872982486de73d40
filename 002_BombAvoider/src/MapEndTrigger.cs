/*
 * Acts when the player's vehicle touches this sensor, but only while it is enabled and not yet
 * triggered, outside the tutorial, and while GameWorld.S is false. The map type and
 * PlayerContactFilter.PlayerHit choose the outcome: calling GameWorld.a(true), advancing the
 * options selected index, or closing status overlays and posting a panel.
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

internal sealed class MapEndTrigger : ContactSensor
{
    public MapEndTrigger(Vector2 position, Vector2 size) : base(position, size)
    {
    }

    protected override bool OnContact(Fixture fixtureA, Fixture fixtureB, Contact contact)
    {
        // Triggered latches every outcome that sets it, so later touches do nothing. The index
        // branch leaves it clear and instead needs PlayerHit to be set again.
        if (IsEnabled && !Triggered)
        {
            // The player's body may be on either fixture, so both are checked.
            if (fixtureB.Body.UserData is PlayerVehicle || fixtureA.Body.UserData is PlayerVehicle)
            {
                if (!OptionsScreen.IsTutorialShown && !GameWorld.S)
                {
                    if (GameWorld.CurrentMap.MapType == MapTypes.c)
                    {
                        GameWorld.a(true);
                        Triggered = true;
                    }
                    else if (PlayerContactFilter.PlayerHit)
                    {
                        if (GameWorld.CurrentMap.MapType == MapTypes.d)
                        {
                            if (GameWorld.IsExitOpen)
                            {
                                PlayerContactFilter.PlayerHit = false;
                                // Each touch with the exit open clears PlayerHit and raises the
                                // index by one. Past 2 it ends via GameWorld.a(true); landing on 1
                                // on the named map posts a warning instead.
                                OptionsScreen.SetSelectedIndex(OptionsScreen.GetSelectedIndex() + 1);
                                if (OptionsScreen.GetSelectedIndex() > 2)
                                {
                                    GameWorld.a(true);
                                    Triggered = true;
                                }
                                else if (OptionsScreen.GetSelectedIndex() == 1 && GameWorld.CurrentMap.Name.ToLower() == StringTable.a(68819853))
                                {
                                    GameWorld.Notifications.Add(new MenuButton(StringTable.a(68813708), 3f, MenuButton.ButtonKind.Warning));
                                }
                            }
                        }
                        else
                        {
                            // Any other map type latches at once, closes every StatusOverlay in
                            // GameWorld.GameObjects and posts a highlighted panel.
                            Triggered = true;
                            foreach (GameObject item in GameWorld.GameObjects)
                            {
                                if (item is StatusOverlay)
                                {
                                    ((StatusOverlay)item).Close();
                                }
                            }
                            GameWorld.Notifications.Add(new MenuPanel(StringTable.a(68813814), 8f, MenuPanel.InfoStyle.Highlight));
                        }
                    }
                }
            }
        }
        return false;
    }

    public override void Update(float elapsed)
    {
        base.Update(elapsed);
    }
}
