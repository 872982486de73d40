/*
 * The basic hazard: finds its body and shadow tiles by name in the shallow material, stores the
 * body index in Tier and centres both sprites. Unlike the heavy and mega bombs, it does not set
 * Damage.
 */
using Microsoft.Xna.Framework;

internal sealed class StandardBomb : HazardBase
{
	public StandardBomb(SpriteList owner, Vector2 position, float delay) : base(owner, position, delay, ProjectileKind.Standard)
	{
		this.Tier = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68820027)).TileIndex;
		Rectangle sourceRectangle = OptionsScreen.ShallowMaterial.Tiles[this.Tier].SourceRectangle;
		this.Sprite.Offset = new Vector2((float)sourceRectangle.Width, (float)sourceRectangle.Height) * 0.5f;
		this.Sprite.SourceRect = new Rectangle?(sourceRectangle);
		sourceRectangle = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68819985)).SourceRectangle;
		this.ShadowSprite.Offset = new Vector2((float)sourceRectangle.Width, (float)sourceRectangle.Height) * 0.5f;
		this.ShadowSprite.SourceRect = new Rectangle?(sourceRectangle);
	}
}
