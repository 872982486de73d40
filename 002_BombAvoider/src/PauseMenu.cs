/*
 * Builds a popup menu with Resume, an optional Choose entry and Quit, and exposes two callbacks.
 * itemChosen is raised with the menu's player index when Choose is picked; dismissed is raised
 * when Quit leaves for another screen. Resume and Cancel only close the menu. Quit also unhides
 * the background screen and opens the level select screen in campaign mode, or the main menu
 * otherwise. Handlers must be registered before LoadContent, because that is where the Choose
 * entry is decided.
 */
using System;
using System.Collections.Generic;
using FarseerPhysics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine;
using BombAvoiderData;

internal sealed class PauseMenu : CarouselScreen
{
    private EventHandler<ValueEventArgs> itemChosen;
    private EventHandler<ValueEventArgs> dismissed;
    /// <summary>
    /// Starts transitioning as a popup with no player index (−1) and half-second transitions in and
    /// out; the int overload then sets the index.
    /// </summary>
    public PauseMenu()
    {
        isTransitioning = true;
        SetPopup(true);
        playerIndex = -1;
        SetTransitionOnTime(0.5f);
        SetTransitionOffTime(0.5f);
    }
    
    public PauseMenu(int player) : this()
    {
        playerIndex = player;
    }
    
    /// <summary>
    /// Lock-free subscribe: combine the handler with the value read, swap the result in with
    /// CompareExchange only if the field is unchanged, and retry otherwise. Concurrent adds or
    /// removes are therefore not lost; the other three methods use the same loop.
    /// </summary>
    public void AddItemChosenHandler(EventHandler<ValueEventArgs> handler)
    {
        EventHandler<ValueEventArgs> eventHandler = itemChosen;
        EventHandler<ValueEventArgs> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler<ValueEventArgs> value = (EventHandler<ValueEventArgs>)System.Delegate.Combine(eventHandler2, handler);
            eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ValueEventArgs>>(ref itemChosen, value, eventHandler2);
        }
        while ((object)eventHandler != (object)eventHandler2);
    }
    
    public void RemoveItemChosenHandler(EventHandler<ValueEventArgs> handler)
    {
        EventHandler<ValueEventArgs> eventHandler = itemChosen;
        EventHandler<ValueEventArgs> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler<ValueEventArgs> value = (EventHandler<ValueEventArgs>)System.Delegate.Remove(eventHandler2, handler);
            eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ValueEventArgs>>(ref itemChosen, value, eventHandler2);
        }
        while ((object)eventHandler != (object)eventHandler2);
    }
    
    public void AddDismissedHandler(EventHandler<ValueEventArgs> handler)
    {
        EventHandler<ValueEventArgs> eventHandler = dismissed;
        EventHandler<ValueEventArgs> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler<ValueEventArgs> value = (EventHandler<ValueEventArgs>)System.Delegate.Combine(eventHandler2, handler);
            eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ValueEventArgs>>(ref dismissed, value, eventHandler2);
        }
        while ((object)eventHandler != (object)eventHandler2);
    }
    
    public void RemoveDismissedHandler(EventHandler<ValueEventArgs> handler)
    {
        EventHandler<ValueEventArgs> eventHandler = dismissed;
        EventHandler<ValueEventArgs> eventHandler2;
        do
        {
            eventHandler2 = eventHandler;
            EventHandler<ValueEventArgs> value = (EventHandler<ValueEventArgs>)System.Delegate.Remove(eventHandler2, handler);
            eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<ValueEventArgs>>(ref dismissed, value, eventHandler2);
        }
        while ((object)eventHandler != (object)eventHandler2);
    }

    public override void LoadContent()
    {
        this.entries.Clear();
        TextButton resumeButton = new TextButton(StringTable.a(68825557));
        resumeButton.AddActivated(new EventHandler<ValueEventArgs>(HandleBack));
        this.entries.Add(resumeButton);
        TextButton chooseButton;
        // Choose appears only for a non-negative index that matches
        // SaveableGameComponent.ActivePlayerIndex, and only when an itemChosen handler is already
        // registered.
        if (playerIndex >= 0 && playerIndex == SaveableGameComponent.ActivePlayerIndex && itemChosen != null)
        {
            chooseButton = new TextButton(StringTable.a(68825378));
            chooseButton.AddActivated(new EventHandler<ValueEventArgs>(HandleChoose));
            this.entries.Add(chooseButton);
        }
        TextButton quitButton = new TextButton(StringTable.a(68825390));
        quitButton.AddActivated(new EventHandler<ValueEventArgs>(HandleCancel));
        this.entries.Add(quitButton);
        base.LoadContent();
    }
    
    protected void HandleBack(object sender, ValueEventArgs e)
    {
        ExitScreen();
    }
    
    protected void HandleChoose(object sender, ValueEventArgs e)
    {
        if (itemChosen != null)
        {
            // The sender is null here; receivers get the player index through ValueEventArgs.
            itemChosen(null, new ValueEventArgs(playerIndex));
        }
        ExitScreen();
    }
    
    /// <summary>
    /// The 0 passed here is not read; HandleDismiss raises dismissed with playerIndex instead.
    /// </summary>
    protected void HandleCancel(object sender, ValueEventArgs e)
    {
        HandleDismiss(null, new ValueEventArgs(0));
    }
    
    protected void HandleDismiss(object sender, ValueEventArgs e)
    {
        // Guards against a second dismissal while the screen is exiting, which would raise
        // dismissed again and add a second screen.
        if (IsExiting())
        {
            return;
        }
        if (dismissed != null)
        {
            dismissed(null, new ValueEventArgs(playerIndex));
        }
        BombAvoider.BackgroundScreen.Hidden = false;
        // GameWorld.xb decides the destination: Campaign returns to the campaign level select, and
        // anything else goes to the main menu.
        if (GameWorld.xb == GameMode.Campaign)
        {
            GetScreenManager().AddScreen(new LevelSelectScreen(GameMode.Campaign));
        }
        else
        {
            GetScreenManager().AddScreen(new MainMenuScreen());
        }
        ExitScreen();
    }
    
    public override void UnloadContent()
    {
        base.UnloadContent();
    }

    /// <summary>
    /// Cancel closes the menu like Resume, without raising dismissed or adding a screen.
    /// </summary>
    protected override void Cancel()
    {
        ExitScreen();
    }
}
