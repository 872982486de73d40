/*
 * Keeps a growing list of KeyframeTween items that are reused instead of thrown away. Spawn
 * restarts the first inactive item or appends a new one. Only active items are updated and drawn.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
partial class PooledItemList : List<KeyframeTween>{
	/// <summary>
	/// a and b are aliases with the same values as Primary and Secondary.
	/// </summary>
	public enum SpawnInfo { Primary, Secondary, Supply, a = Primary, b = Secondary }

	
	public PooledItemList()
	{ 
	}

	public void Spawn(PooledItemList.SpawnInfo info)
	{
		foreach (KeyframeTween item in this)
		{
			if (!item.isActive)
			{
				item.SetState(info);
				return;
			}
		}
		//No inactive item is available, so we need to create one.
		Add(new KeyframeTween(info));
	}

	public void UpdateActive(float elapsed)
	{
		foreach (KeyframeTween item in this)
		{
			if (item.isActive)
			{
				item.Update(elapsed);
			}
		}
	}

	public void DrawActive(float elapsed, SpriteBatch spriteBatch)
	{
		foreach (KeyframeTween item in this)
		{
			if (item.isActive)
			{
				item.Draw(elapsed, spriteBatch);
			}
		}
	}
};
