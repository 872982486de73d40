/*
 * A list of GameObject that drives its members in list order. UpdateAll and DrawAll call Update or
 * Draw only on enabled objects. ReleaseAll calls Reset on every entry that isn't null, whether or
 * not it is enabled.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

class EntityList3 : List<GameObject>
{
    public EntityList3()
    {
    }
    public void UpdateAll(float elapsed)
    {
        // The loop uses a foreach enumerator, so adding or removing list entries inside an
        // object's Update makes the enumeration throw.
        foreach (GameObject current in this)
        {
            if (current.IsEnabled)
            {
                current.Update(elapsed);
            }
        }
    }

    public void DrawAll(float elapsed, SpriteBatch spriteBatch)
    {
        foreach (GameObject current in this)
        {
            if (current.IsEnabled)
            {
                current.Draw(elapsed, spriteBatch);
            }
        }
    }

    public void ReleaseAll()
    {
        foreach (GameObject current in this)
        {
            if (current != null)
            {
                current.Reset();
            }
        }
    }

}
