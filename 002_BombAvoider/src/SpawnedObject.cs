/*
 * A Mine preset that passes the sprite list and position through, together with BombKind.a and two
 * fixed StringTable.a values.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using BombAvoiderData;
using Microsoft.Xna.Framework.Media;

class SpawnedObject : Mine
{
    public SpawnedObject(SpriteList sprites, Vector2 position) : base(sprites, position, BombKind.a, StringTable.a(68819839), StringTable.a(68819790))
    {
    }
}
