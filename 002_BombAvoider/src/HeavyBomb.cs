/*
 * A heavy hazard: finds its body tile by name in the shallow material and stores that index in
 * Tier. It centres the body and shadow sprites on their source rectangles and sets damage to 40.
 */
using Microsoft.Xna.Framework;

internal sealed class HeavyBomb : HazardBase
{
	public HeavyBomb(SpriteList owner, Vector2 position, float delay) : base(owner, position, delay, ProjectileKind.Heavy)
	{
		this.Tier = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68820071)).TileIndex;
		Rectangle sourceRectangle = OptionsScreen.ShallowMaterial.Tiles[this.Tier].SourceRectangle;
		this.Sprite.Offset = new Vector2((float)sourceRectangle.Width, (float)sourceRectangle.Height) * 0.5f;
		this.Sprite.SourceRect = new Rectangle?(sourceRectangle);
		sourceRectangle = OptionsScreen.ShallowMaterial.GetTileByName(StringTable.Get(68820034)).SourceRectangle;
		this.ShadowSprite.Offset = new Vector2((float)sourceRectangle.Width, (float)sourceRectangle.Height) * 0.5f;
		this.ShadowSprite.SourceRect = new Rectangle?(sourceRectangle);
		this.Damage = 40f;
	}
}
