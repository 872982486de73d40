/*
 * Acts as a one-shot sensor. The first enabled contact between a player vehicle and this sensor
 * sets Triggered and runs the action named at construction. Actions include speeding up bosses,
 * finishing the player, opening the purchase screen, queueing space attack waves or showing a
 * level banner. An unmatched name still sets Triggered but does nothing else.
 */
using BombAvoider;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;

sealed class PowerUpTrigger : ContactSensor
{
	private string action;
	public PowerUpTrigger(Vector2 position, Vector2 size, string action) : base(position, size)
	{
		this.action = action;
	}
	protected override bool OnContact(Fixture fixtureA, Fixture fixtureB, Contact contact)
	{
		// Either fixture may belong to the player, so the UserData of both bodies is checked.
		if (base.IsEnabled && !this.Triggered && (fixtureA.Body.UserData is PlayerVehicle || fixtureB.Body.UserData is PlayerVehicle))
		{
			// Triggered is set before the action runs, so later contacts are ignored until Reset.
			this.Triggered = true;
			switch (this.action)
			{
				case "NukeRadioButton":
					for (int i = 0; i < GameWorld.EnemySpawner.Count; i++)
					{
						Turret turret = GameWorld.EnemySpawner[i];
						if (turret.IsActive && turret is BossUfo)
						{
							BossUfo j = (BossUfo)turret;
							// Each active BossUfo gets twice the value its IsSuppressed returns as
							// its new speed. All other turrets are left unchanged.
							j.SetSpeed(j.IsSuppressed() * 2f);
						}
					}
					break;
				case "ClearRadioButton":
					GameWorld.Player.Finish();
					GameWorld.Player.SetPixelVelocity(Vector2.Zero);
					break;
				case "QuickQuitButton":
                    // The purchase screen opens only in trial mode, and only when this is the sole
                    // screen on the stack.
                    if (SaveableGameComponent.IsTrialModeActive && BombAvoiderGame.mainScene.GetScreenCount() == 1)
                    {
                        MarketplaceScreen rb = new MarketplaceScreen();
                        // After a confirmed purchase, OnPurchaseConfirmed exits every screen and
                        // opens level select in Normal mode.
                        rb.AddConfirmed(new System.EventHandler<System.EventArgs>(this.OnPurchaseConfirmed));
                        BombAvoiderGame.mainScene.AddScreen(rb);
                    }
                    break;
				case "SpaceButton1":
					// Each WaveGroup is appended to GameWorld.AttackWaves, so these waves follow
					// any already queued, in the order written.
					WaveGroup wave = new WaveGroup();
					wave.AddItem(new VehicleSpawn(2, VehicleModel.QuadBomberSpace));
					GameWorld.AttackWaves.Add(wave);
					wave = new WaveGroup();
					wave.AddItem(new VehicleSpawn(3, VehicleModel.QuadBomberSpace));
					GameWorld.AttackWaves.Add(wave);
					wave = new WaveGroup();
					wave.AddItem(new VehicleSpawn(5, VehicleModel.TripleBomberSpace));
					GameWorld.AttackWaves.Add(wave);
					break;
				case "SpaceButton2":
					WaveGroup wave2 = new WaveGroup();
					wave2.AddItem(new VehicleSpawn(3, VehicleModel.TripleBomberSpace));
					GameWorld.AttackWaves.Add(wave2);
					wave2 = new WaveGroup();
					wave2.AddItem(new VehicleSpawn(3, VehicleModel.QuadBomberSpace));
					GameWorld.AttackWaves.Add(wave2);
					wave2 = new WaveGroup();
					wave2.AddItem(new VehicleSpawn(2, VehicleModel.TripleBomberSpace));
					wave2.AddItem(new VehicleSpawn(2, VehicleModel.QuadBomberSpace));
					wave2.AddItem(new VehicleSpawn(1, VehicleModel.HeavyBomberSpace));
					GameWorld.AttackWaves.Add(wave2);
					break;
				case "SpaceButton3":
					WaveGroup wave3 = new WaveGroup();
					wave3.AddItem(new VehicleSpawn(3, VehicleModel.TripleBomberSpace));
					GameWorld.AttackWaves.Add(wave3);
					wave3 = new WaveGroup();
					wave3.AddItem(new VehicleSpawn(3, VehicleModel.QuadBomberSpace));
					GameWorld.AttackWaves.Add(wave3);
					wave3 = new WaveGroup();
					wave3.AddItem( new VehicleSpawn(2, VehicleModel.SpeedBomberSpace));
					wave3.AddItem(new VehicleSpawn(2, VehicleModel.TripleFormationSpace));
					GameWorld.AttackWaves.Add(wave3);
					break;
				case "ArcadeButton":
					GameWorld.Notifications.Add(new MenuButton("Arcade Level", 2f, MenuButton.ButtonKind.Banner));
					break;
				case "BurritoButton":
					GameWorld.Notifications.Add(new MenuButton("Burrito Level", 2f, MenuButton.ButtonKind.Banner));
					break;
				case "VoltageButton":
					GameWorld.Notifications.Add(new MenuButton("Voltage Level", 2f, MenuButton.ButtonKind.Banner));
					break;
				case "IonButton":
					GameWorld.Notifications.Add(new MenuButton("Ion Level", 2f, MenuButton.ButtonKind.Banner));
					break;
				case "DecoyButton":
					// This banner gets 8f, where the other banners get 2f.
					GameWorld.Notifications.Add(new MenuButton("Decoy Level", 8f, MenuButton.ButtonKind.Banner));
					break;
			}
		}
		// Returns false for every contact, whether or not it triggered.
		return false;
	}
    void OnPurchaseConfirmed(object sender, System.EventArgs args)
    {
        ((ScreenManager)BombAvoiderGame.mainScene).ExitAllScreens();
        BombAvoiderGame.mainScene.AddScreen(new LevelSelectScreen(GameMode.Normal));
    }
	public override void Reset()
	{
		base.Reset();
		// With action set to null, no case matches, so a later contact only sets Triggered.
		this.action = null;
    }
};
