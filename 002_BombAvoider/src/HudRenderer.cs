/*
 * Concrete achievement banner whose constructor fills the inherited definitions dictionary with
 * thirteen entries, keys 0 through 12. Each entry pairs two table strings with a number, for
 * example 1 for key 8 and 9 for key 0, and the same texture asset. Colours and text scale are set
 * at the end.
 */
using BombAvoider;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

public sealed class HudRenderer : BombAvoider.MessageBanner
{
	public HudRenderer(ContentManager content, SpriteFont font) : base(content, font)
	{
		// Each key must equal the int of its AchievementId, because the base class indexes
		// definitions by the queued id's int value. ContentManager caches by asset name, so the
		// repeated loads return one texture.
		this.definitions.Add(8, new PropDefinition(AchievementId.Award08, StringTable.Get(68818596), StringTable.Get(68818609), 1, content.Load<Texture2D>(StringTable.Get(68818666))));
		this.definitions.Add(2, new PropDefinition(AchievementId.Award02, StringTable.Get(68818639), StringTable.Get(68818464), 2, content.Load<Texture2D>(StringTable.Get(68818666))));
		this.definitions.Add(7, new PropDefinition(AchievementId.Award07, StringTable.Get(68818458), StringTable.Get(68818538), 3, content.Load<Texture2D>(StringTable.Get(68818666))));
		this.definitions.Add(4, new PropDefinition(AchievementId.Award04, StringTable.Get(68818527), StringTable.Get(68818865), 4, content.Load<Texture2D>(StringTable.Get(68818666))));
		this.definitions.Add(1, new PropDefinition(AchievementId.Award01, StringTable.Get(68818831), StringTable.Get(68818845), 5, content.Load<Texture2D>(StringTable.Get(68818666))));
		this.definitions.Add(11, new PropDefinition(AchievementId.Award11, StringTable.Get(68818721), StringTable.Get(68818740), 6, content.Load<Texture2D>(StringTable.Get(68818666))));
		this.definitions.Add(3, new PropDefinition(AchievementId.Award03, StringTable.Get(68818710), StringTable.Get(68818792), 7, content.Load<Texture2D>(StringTable.Get(68818666))));
		this.definitions.Add(6, new PropDefinition(AchievementId.Award06, StringTable.Get(68818754), StringTable.Get(68818766), 8, content.Load<Texture2D>(StringTable.Get(68818666))));
		this.definitions.Add(0, new PropDefinition(AchievementId.Award00, StringTable.Get(68818110), StringTable.Get(68818060), 9, content.Load<Texture2D>(StringTable.Get(68818666))));
		this.definitions.Add(12, new PropDefinition(AchievementId.Award12, StringTable.Get(68818170), StringTable.Get(68818126), 12, content.Load<Texture2D>(StringTable.Get(68818666))));
		this.definitions.Add(5, new PropDefinition(AchievementId.Award05, StringTable.Get(68817932), StringTable.Get(68817949), 13, content.Load<Texture2D>(StringTable.Get(68818666))));
		this.definitions.Add(10, new PropDefinition(AchievementId.Award10, StringTable.Get(68818014), StringTable.Get(68818353), 14, content.Load<Texture2D>(StringTable.Get(68818666))));
		this.definitions.Add(9, new PropDefinition(AchievementId.Award09, StringTable.Get(68818414), StringTable.Get(68818430), 15, content.Load<Texture2D>(StringTable.Get(68818666))));
		this.fillColor = new Color(85, 109, 31);
		this.borderColor = new Color(85, 109, 31);
		this.textScale = 1f;
	}
}
