/*
 * Animates a pooled screen icon, and text when present, through three keyframes: it interpolates
 * from keyframe 0 to 1 while entering, waits holdTime, then interpolates from 1 to 2 and goes
 * inactive. SetState resets all state and fills the keyframes for the given kind, so one instance
 * can be reused. Update computes the current scale, opacity, rotation, position and colours that
 * Draw uses. LoadTiles must fill the static tile table before any tween is built or reset, since
 * SetState looks the kind up in it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FloodedRenderEngine.Drawing;

#pragma warning disable 1591

/// <summary>
/// Tweens an icon and an optional text through three keyframes: in, hold, out.
/// </summary>
sealed class KeyframeTween
{
    /// <summary>
    /// Icon source rectangles shared by all tweens, keyed by the integer value of the spawn kind; a
    /// kind with no entry draws no icon.
    /// </summary>
    private static Dictionary<int, Rectangle> tileSources;

    public static SpriteFont font;

    /// <summary>
    /// Cleared by Update when the exit leg ends.
    /// </summary>
    public bool isActive;

    private PooledItemList.SpawnInfo spawnInfo;

    private bool isEntering;

    private float speed;

    /// <summary>
    /// Progress of the current leg from 0 to 1; each leg lasts 1 / speed seconds, which is one
    /// second at the speed SetState sets.
    /// </summary>
    private float progress;

    private float textScale;

    private float spriteScale;

    private float opacity;

    private float rotation;

    private float holdTime;

    private string text;

    /// <summary>
    /// Keyframes per property: index 0 is the start, 1 the held state and 2 the end.
    /// </summary>
    private float[] textScales = new float[3];
    private float[] spriteScales = new float[3];
    private float[] opacities = new float[3];
    private float[] rotations = new float[3];
    private Vector2[] positions = new Vector2[3];
    private Color[] textColors = new Color[3];
    private Color[] spriteColors = new Color[3];

    private Vector2 position = Vector2.Zero;
    private Color textColor = Color.White;
    private Color spriteColor = Color.White;

    /// <summary>
    /// Key into tileSources, or -1 for no icon.
    /// </summary>
    private int tileKey = -1;

    /// <summary>
    /// Initializes a new instance of the <see cref="KeyframeTween"/> class.
    /// </summary>
    /// <param name="spawnInfo">The kind of tween.</param>
    public KeyframeTween(PooledItemList.SpawnInfo spawnInfo)
    {
        SetState(spawnInfo);
    }

    /// <summary>
    /// Restarts the tween with the keyframes of the given kind.
    /// </summary>
    /// <param name="spawnInfo">The kind of tween.</param>
    public void SetState(PooledItemList.SpawnInfo spawnInfo)
    {
        this.spawnInfo = spawnInfo;
        isActive = true;
        progress = 0.0f;
        isEntering = true;
        holdTime = 0.0f;
        text = null;

        if (tileSources.ContainsKey((int)this.spawnInfo))
        {
            tileKey = (int)this.spawnInfo;
        }
        else
        {
            tileKey = -1;
        }

        speed = 1.0f;

        Vector2 screenCenter = DrawingManager.Cameras[DrawingManager.ActiveDrawingCamera].ScreenCenter;

        // Defaults: grow from nothing to full size at the screen centre, then grow to double size
        // while fading out.
        textScales[0] = 0.0f;
        spriteScales[0] = 0.0f;
        opacities[0] = 0.0f;
        rotations[0] = 0.0f;
        positions[0] = screenCenter;
        textColors[0] = Color.White;
        spriteColors[0] = Color.White;

        textScales[1] = 1.0f;
        spriteScales[1] = 1.0f;
        opacities[1] = 1.0f;
        rotations[1] = 0.0f;
        positions[1] = DrawingManager.Cameras[DrawingManager.ActiveDrawingCamera].ScreenCenter;
        textColors[1] = Color.White;
        spriteColors[1] = Color.White;

        textScales[2] = 2.0f;
        spriteScales[2] = 2.0f;
        opacities[2] = 0.0f;
        rotations[2] = 0.0f;
        positions[2] = DrawingManager.Cameras[DrawingManager.ActiveDrawingCamera].ScreenCenter;
        textColors[2] = Color.White;
        spriteColors[2] = Color.White;

        switch (spawnInfo)
        {
            case PooledItemList.SpawnInfo.Primary:
            case PooledItemList.SpawnInfo.Secondary:
                // These kinds hold for one second and go from black to white and back. They shrink
                // back to nothing on exit and turn to 335 degrees and back, at a fixed point 75%
                // across and 70% down the base resolution.
                holdTime = 1.0f;

                spriteColors[0] = Color.Black;
                spriteColors[1] = Color.White;
                spriteColors[2] = Color.Black;

                spriteScales[0] = 0.0f;
                spriteScales[1] = 1.0f;
                spriteScales[2] = 0.0f;

                rotations[0] = MathHelper.ToRadians(0.0f);
                rotations[1] = MathHelper.ToRadians(335.0f);
                rotations[2] = MathHelper.ToRadians(0.0f);

                for (int i = 0; i < 3; i++)
                {
                    positions[i] = new Vector2(SaveableGameComponent.BaseResolution.X * 0.75f, SaveableGameComponent.BaseResolution.Y * 0.7f);
                }
                break;
        }
    }

    /// <summary>
    /// Loads the tile sources of the icons.
    /// </summary>
    /// <param name="content">The content.</param>
    public static void LoadTiles(ContentManager content)
    {
        tileSources = new Dictionary<int, Rectangle>();
        // Keys 0 and 1 are the only kinds given icons here.
        tileSources.Add(0, OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68826364)).SourceRectangle);
        tileSources.Add(1, OptionsScreen.ShallowMaterial.GetTileByName(StringTable.a(68826320)).SourceRectangle);
    }

    /// <summary>
    /// Clears the tile sources of the icons.
    /// </summary>
    public static void UnloadTiles()
    {
        tileSources.Clear();
    }

    /// <summary>
    /// Advances the tween.
    /// </summary>
    /// <param name="elapsedTime">The elapsed time.</param>
    public void Update(float elapsedTime)
    {
        // Clamping makes progress land exactly on 1.0, so the equality test below holds.
        progress = Math.Min(1.0f, progress + elapsedTime * speed);

        int from = 0;
        int to = 1;

        if (!isEntering)
        {
            from = 1;
            to = 2;
        }

        textScale = MathHelper.Lerp(textScales[from], textScales[to], progress);
        spriteScale = MathHelper.Lerp(spriteScales[from], spriteScales[to], progress);
        opacity = MathHelper.Lerp(opacities[from], opacities[to], progress);
        rotation = MathHelper.Lerp(rotations[from], rotations[to], progress);
        position = Vector2.Lerp(positions[from], positions[to], progress);
        // Colours are scaled by opacity, so they fade with it.
        textColor = Color.Lerp(textColors[from], textColors[to], progress) * opacity;
        spriteColor = Color.Lerp(spriteColors[from], spriteColors[to], progress) * opacity;

        // Once a leg completes, holdTime counts down, and after the entering leg the tween
        // restarts at progress 0 on the exit leg. holdTime is not refilled, so it is already
        // negative on the exit leg and the tween ends on the frame that leg completes: a Primary
        // tween lasts about one second in, one held and one out.
        if (progress == 1.0f)
        {
            holdTime -= elapsedTime;

            if (holdTime < 0.0f)
            {
                if (isEntering)
                {
                    progress = 0.0f;
                    isEntering = false;
                    return;
                }

                isActive = false;
            }
        }
    }

    /// <summary>
    /// Draws the icon and the text.
    /// </summary>
    /// <param name="drawingTime">The drawing time.</param>
    /// <param name="spriteBatch">The sprite batch.</param>
    public void Draw(float drawingTime, SpriteBatch spriteBatch)
    {
        if (tileKey >= 0)
        {
            Rectangle source = tileSources[tileKey];

            // The icon rotates and scales about its centre.
            spriteBatch.Draw(OptionsScreen.ShallowMaterial.Texture, position, source, spriteColor, rotation, new Vector2(source.Width * 0.5f, source.Height * 0.5f), spriteScale, SpriteEffects.None, 0.0f);
        }

        if (text != null && text.Length > 0)
        {
            // font must be set before any text is drawn; the text is centred on position.
            spriteBatch.DrawString(font, text, position, textColor, rotation, font.MeasureString(text) * 0.5f, textScale, SpriteEffects.None, 0.0f);
        }
    }
}
