/*
 * Moves a rotating 3D asteroid across the board and recycles it at a corner once it drifts off.
 * The static LoadContent fills two shared model and texture slots. Each instance picks a slot at
 * construction, and Initialize sets its size, depth, start position and a velocity aimed roughly
 * at the centre before handing the model to the base class. Update moves and spins the asteroid
 * and respawns it off screen when it has left the area and is either slow or still heading
 * outward. While no models are loaded, Update and Draw skip the base class.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine.SceneItems;

namespace BombAvoiderData
{
    public class Asteroid:GamePlayModelBase
    {
        /// <summary>
        /// Index into the static models and textures arrays, both of which hold two entries.
        /// </summary>
        private int asteroidVersion = 0;
        private static Texture2D[] textures;
        private static Model[] models;
        /// <summary>
        /// A zero size means there is no board: Draw then offsets by the screen centre, and the
        /// bounds reduce to half the screen size.
        /// </summary>
        private Vector2 boardSize;
        public Asteroid()
        {
            asteroidVersion = SharedClasses.RandomMath.Random.Next(0, 2);
        }
        public void Initialize(GraphicsDevice graphicsDevice, Vector2 boardSize, Vector2 viewPortSize)
        {
            this.boardSize = boardSize;
            // For any scale of at least 1/30, the Min below yields 1. Example: scale 0.5 gives 15,
            // so distance 1, radius 100 and depth 250 - 100 = 150.
            float scale = SharedClasses.RandomMath.RandomBetween(0.05f, 1.0f);
            this.Scale = new Vector3(scale, scale, scale);
            this.distance = Math.Min(scale * 30, 1);
            this.radius = 100 * distance;
            // The start position is random within the larger of the scaled board and the viewport
            // on each axis.
            this.position = new Vector3(SharedClasses.RandomMath.RandomBetween(0, Math.Max(boardSize.X * distance, viewPortSize.X)), SharedClasses.RandomMath.RandomBetween(0, Math.Max(boardSize.Y * distance, viewPortSize.Y)), 250 - distance * 100);  
            this.rotation = new Vector3(SharedClasses.RandomMath.RandomBetween(-10, 10), SharedClasses.RandomMath.RandomBetween(-10, 10), SharedClasses.RandomMath.RandomBetween(-10, 10));
            this.GetNewVelocity();
            base.Initialize(graphicsDevice, viewPortSize);
            // models stays null when LoadContent could not load them, and the asteroid is then
            // never created in the base class.
            if (Asteroid.models != null)
            {
                base.Create(Asteroid.models[this.asteroidVersion], Asteroid.textures[this.asteroidVersion]);
            }
        }
        public override void Draw(float elapsedTime, SpriteBatch spriteBatch, Camera camera, Vector3 lightSource)
        {
            if (Asteroid.models != null)
            {
                // The shift is undone right after drawing, so the stored position stays relative
                // to the screen centre.
                if (boardSize.Length() == 0)
                {
                    this.position.X += camera.ScreenCenter.X;
                    this.position.Y += camera.ScreenCenter.Y;
                }
                base.Draw(elapsedTime, Asteroid.models[this.asteroidVersion], spriteBatch, camera, lightSource, false);
                if (boardSize.Length() == 0)
                {
                    this.position.X -= camera.ScreenCenter.X;
                    this.position.Y -= camera.ScreenCenter.Y;
                }
            }
        }

        public override void Update(float elapsedTime)
        {
            this.position += this.velocity * elapsedTime;
            this.rotation += this.rotationVelocity * elapsedTime;
            // Off-area test with a 50-unit margin. X is off when it is below -(half screen width +
            // 50), or when X - 50 exceeds the larger of (scaled board width + half the screen) and
            // half the screen; Y is tested the same way.
            if (this.position.X + this.lastScreenSize.X * 0.5f + 50 < 0 || this.position.X - 50 > Math.Max(boardSize.X * distance + this.lastScreenSize.X * 0.5f, this.lastScreenSize.X * 0.5f)
                || this.position.Y + this.lastScreenSize.Y * 0.5f + 50 < 0 || this.position.Y - 50 > Math.Max(boardSize.Y * distance + this.lastScreenSize.Y * 0.5f, this.lastScreenSize.Y * 0.5f))
            {
                // A slow asteroid is recycled at once. A faster one is recycled only once it is
                // past an edge and still moving away from it, so one heading back in is left
                // alone.
                if (Math.Abs(this.velocity.Length()) < 5)
                {
                    InitAsteroidPosition();
                }
                else if ((position.X < -this.lastScreenSize.X * 0.5f && this.velocity.X <= 0)
                    || (position.X > Math.Max(boardSize.X * distance + this.lastScreenSize.X * 0.5f, this.lastScreenSize.X * 0.5f) && this.velocity.X >= 0)
                    || (position.Y < -this.lastScreenSize.Y * 0.5f && this.velocity.Y <= 0)
                    || (position.Y > Math.Max(boardSize.Y * distance + this.lastScreenSize.Y * 0.5f, this.lastScreenSize.Y * 0.5f) && this.velocity.Y >= 0))
                {
                    InitAsteroidPosition();
                }
            }
            
            // A zero velocity would leave the asteroid parked, so it gets a fresh one.
            if (this.velocity.LengthSquared() == 0)
            {
                GetNewVelocity();
            }

            if (Asteroid.models != null)
            {
                base.Update(elapsedTime, Asteroid.models[this.asteroidVersion]);
            }
        }

        /// <summary>
        /// Places the asteroid just beyond one of four corners, chosen by two independent draws:
        /// coord 1 puts it past the far edge (largest Y or X), otherwise past the negative edge.
        /// The depth again comes from distance, and a new velocity is then drawn.
        /// </summary>
        public void InitAsteroidPosition()
        {
            this.position = new Vector3(0, 0, 250 - distance * 100);
            int coord = SharedClasses.RandomMath.Random.Next(1,3);
            if (coord == 1)
            {
                this.position.Y = Math.Max((boardSize.Y + 50) * distance + lastScreenSize.Y * 0.5f, lastScreenSize.Y * 0.5f + 50 * distance);
            }
            else
            {
                this.position.Y = -(lastScreenSize.Y * 0.5f + 50 * distance);
            }

            coord = SharedClasses.RandomMath.Random.Next(1, 3);
            if (coord == 1)
            {
                this.position.X = Math.Max((boardSize.X + 50) * distance + lastScreenSize.X * 0.5f, lastScreenSize.X * 0.5f + 50 * distance);
            }
            else
            {
                this.position.X = -(lastScreenSize.X * 0.5f + 50 * distance);
            }
            GetNewVelocity();
        }

        /// <summary>
        /// Takes the angle from the scaled position toward a centre point (the larger of half the
        /// scaled board and half of camera position plus half screen) and converts it to degrees.
        /// The direction is drawn within 45 degrees either side of it and scaled by a random 5 to
        /// 30. The spin bound grows with speed squared: a velocity of length 20 gives 400 * 0.001 =
        /// 0.4 per axis.
        /// </summary>
        private void GetNewVelocity()
        {
            float angle = (float)Math.Atan2(Math.Max(boardSize.X / 2f * distance, (this.lastCameraPosition.X + this.lastScreenSize.X / 2f) / 2) - this.position.X * distance, this.position.Y * distance - Math.Max(boardSize.Y / 2 * distance, (this.lastCameraPosition.Y + this.lastScreenSize.Y / 2f) / 2));
            float newAngle = MathHelper.ToDegrees(angle);
            this.velocity = new Vector3(SharedClasses.RandomMath.RandomDirection(newAngle - 45, newAngle + 45) * SharedClasses.RandomMath.RandomBetween(5, 30), 0);
            float rotatationFactor = this.Velocity.LengthSquared() * 0.001f;
            this.RotationVelocity = new Vector3(SharedClasses.RandomMath.RandomBetween(-rotatationFactor, rotatationFactor), SharedClasses.RandomMath.RandomBetween(-rotatationFactor, rotatationFactor), SharedClasses.RandomMath.RandomBetween(-rotatationFactor, rotatationFactor));
        }

        public static void LoadContent(ContentManager contentManager)
        {
            if (contentManager == null)
            {
                throw new ArgumentNullException("contentManager");
            }
            // Texture load failures propagate; only model loading below is guarded.
            Asteroid.textures = new Texture2D[]{
                contentManager.Load<Texture2D>("Textures/Planets/rock_sand"), 
                contentManager.Load<Texture2D>("Textures/Planets/rock_sand_dark")
            };
            try
            {
                // Both models load into a local array that is published only after both loads
                // succeed, so models is either fully set or left as it was. Both slots load the
                // same model asset and differ only by texture.
                Model[] loadedModels = new Model[2];
                loadedModels[0] = contentManager.Load<Model>("Models/asteroid");
                loadedModels[1] = contentManager.Load<Model>("Models/asteroid");
                Asteroid.models = loadedModels;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Nulls the entries but keeps the arrays, so models != null checks still pass afterwards.
        /// The loop runs over the texture count, which matches the two model slots.
        /// </summary>
        public static void UnloadContent()
        {
            if (Asteroid.textures != null)
            {
                for (int i = 0; i < Asteroid.textures.Length; i++)
                {
                    Asteroid.textures[i] = null;
                    if (Asteroid.models != null)
                    {
                        Asteroid.models[i] = null;
                    }
                    
                }
            }
        }
    }
}
