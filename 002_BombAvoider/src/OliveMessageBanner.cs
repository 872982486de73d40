using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


#pragma warning disable 1591

/// <summary>
/// A message banner in olive colours.
/// </summary>
public sealed class OliveMessageBanner : MessageBanner
{
    /// <summary>
    /// Initializes a new instance of the <see cref="OliveMessageBanner"/> class.
    /// </summary>
    /// <param name="content">The content.</param>
    /// <param name="font">The font.</param>
    public OliveMessageBanner(ContentManager content, SpriteFont font) : base(content, font)
    {
        // These colours are the same as the base defaults, so the banner looks the same unless
        // they are changed here.
        fillColor = new Color(85, 109, 31);
        borderColor = new Color(85, 109, 31);
    }
}
