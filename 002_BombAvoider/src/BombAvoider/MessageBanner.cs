/*
 * Tracks which achievements each player has unlocked and shows a banner for each new unlock. Slots
 * are kept per gamer tag in slotsByPlayer, and currentSlots caches the dictionary for the tag
 * returned by OptionsScreen.Reset(). Unlock marks a slot active and queues its id in pending
 * unless told to be silent. Update then moves the head of the queue through fade-in, hold and
 * fade-out, and Draw renders it from the definitions dictionary, which subclasses fill. Save and
 * Load share one layout: a player count, then for each player the tag, an active count and (id,
 * locked) pairs.
 */
using FloodedRenderEngine.Drawing;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BombAvoider
{
	public class MessageBanner
	{
		/// <summary>
		/// Keyed by the int value of the achievement id. Draw reads the banner name and icon from
		/// here, so a queued id with no entry throws KeyNotFoundException.
		/// </summary>
		protected Dictionary<int, PropDefinition> definitions;

		protected Dictionary<int, ItemSlot> currentSlots;

		protected Dictionary<string, Dictionary<int, ItemSlot>> slotsByPlayer;

		protected Color fillColor = new Color(85, 109, 31);

		protected Color borderColor = new Color(85, 109, 31);

		protected float textScale = 1f;

		/// <summary>
		/// Counts active slots of the current player only. Unlock raises it the first time a slot
		/// becomes active.
		/// </summary>
		public int UnlockedCount;

		private List<int> pending;

		private float alpha;

		/// <summary>
		/// Seconds the banner stays at full opacity before fading out. It is restored to 3.5 after
		/// each hold.
		/// </summary>
		private float holdTime;

		private bool fadingIn;

		private SpriteFont font;

		public bool IsDisabled;

		public bool IsHidden;

		public MessageBanner(ContentManager content, SpriteFont font)
		{
			this.alpha = 0f;
			this.fadingIn = true;
			this.IsDisabled = false;
			this.IsHidden = false;
			this.holdTime = 3.5f;
			this.pending = new List<int>();
			this.font = font;
			this.definitions = new Dictionary<int, PropDefinition>();
			this.currentSlots = null;
			this.slotsByPlayer = new Dictionary<string, Dictionary<int, ItemSlot>>();
		}

		public Dictionary<int, PropDefinition> GetDefinitions()
		{
			return this.definitions;
		}

		protected Dictionary<int, ItemSlot> GetCurrentSlots()
		{
			if (this.currentSlots == null)
			{
				// Throws KeyNotFoundException if the current tag has no entry. Load and
				// ResetCurrent both add one; Clear does not.
				this.currentSlots = this.slotsByPlayer[OptionsScreen.Reset().GamerTag];
			}
			return this.currentSlots;
		}

		protected void SetCurrentSlots(Dictionary<int, ItemSlot> slots)
		{
			this.slotsByPlayer[OptionsScreen.Reset().GamerTag] = slots;
			this.currentSlots = slots;
		}

		public void Save(BinaryWriter writer)
		{
			List<string> list = Enumerable.ToList<string>(this.slotsByPlayer.Keys);
			writer.Write(list.Count);
			foreach (string current in list)
			{
				writer.Write(current);
				Dictionary<int, ItemSlot> dictionary = this.slotsByPlayer[current];
				int num = 0;
				// Only active slots are written, so their count goes first and the reader knows
				// how many pairs follow.
				foreach (ItemSlot current2 in dictionary.Values)
				{
					if (current2.IsActive)
					{
						num++;
					}
				}
				writer.Write(num);
				foreach (ItemSlot current3 in dictionary.Values)
				{
					if (current3.IsActive)
					{
						writer.Write((int)current3.definition);
						writer.Write(current3.IsLocked);
					}
				}
			}
		}

		public void Load(BinaryReader reader)
		{
			// Existing data is discarded before reading. A tag that appears twice in the stream
			// merges into one dictionary, and a repeated id within that dictionary makes Add
			// throw.
			this.currentSlots = null;
			this.slotsByPlayer.Clear();
			this.UnlockedCount = 0;
			int num = reader.ReadInt32();
			for (int i = 0; i < num; i++)
			{
				string text = reader.ReadString();
				if (!this.slotsByPlayer.ContainsKey(text))
				{
					this.slotsByPlayer.Add(text, new Dictionary<int, ItemSlot>());
				}
				int num2 = reader.ReadInt32();
				for (int j = 0; j < num2; j++)
				{
					AchievementId id = (AchievementId)reader.ReadInt32();
					bool flag = reader.ReadBoolean();
					this.slotsByPlayer[text].Add((int)id, new ItemSlot(id, true, flag));
					if (text == OptionsScreen.Reset().GamerTag)
					{
						this.UnlockedCount++;
					}
				}
			}
			// Ensures the current player has a dictionary, so GetCurrentSlots succeeds after
			// loading.
			if (!this.slotsByPlayer.ContainsKey(OptionsScreen.Reset().GamerTag))
			{
				this.slotsByPlayer.Add(OptionsScreen.Reset().GamerTag, new Dictionary<int, ItemSlot>());
			}
		}

		public bool IsUnlocked(AchievementId id)
		{
			return this.GetCurrentSlots().ContainsKey((int)id) && this.GetCurrentSlots()[(int)id].IsActive;
		}

		/// <summary>
		/// Clears the cache too, so the next lookup fetches the current player's new slots.
		/// </summary>
		public void ResetCurrent()
		{
			this.currentSlots = null;
			this.slotsByPlayer.Clear();
			this.slotsByPlayer.Add(OptionsScreen.Reset().GamerTag, new Dictionary<int, ItemSlot>());
			this.UnlockedCount = 0;
		}

		public void Clear()
		{
			this.currentSlots = null;
			this.slotsByPlayer.Clear();
			this.UnlockedCount = 0;
		}

		public void Unlock(AchievementId id)
		{
			this.Unlock(id, false, false);
		}

		public void Unlock(AchievementId id, bool lockSlot, bool silent)
		{
			if (!this.GetCurrentSlots().ContainsKey((int)id))
			{
				this.GetCurrentSlots().Add((int)id, new ItemSlot(id, false, false));
			}
			// Repeat unlocks do nothing: the count does not change, no second banner is queued,
			// and lockSlot is ignored.
			if (!this.GetCurrentSlots()[(int)id].IsActive)
			{
				this.UnlockedCount++;
				this.GetCurrentSlots()[(int)id].IsActive = true;
				if (lockSlot)
				{
					this.GetCurrentSlots()[(int)id].IsLocked = true;
				}
				if (!silent)
				{
					this.pending.Add((int)id);
				}
			}
		}

		public void Update(float elapsedTime)
		{
			if (this.pending.Count > 0)
			{
				if (this.fadingIn)
				{
					// Fades in over half a second. The hold countdown starts only when alpha is
					// exactly 1, which Math.Min guarantees on arrival.
					this.alpha = Math.Min(1f, this.alpha + elapsedTime * 2f);
					if (this.alpha == 1f)
					{
						this.holdTime -= elapsedTime;
						if (this.holdTime <= 0f)
						{
							this.fadingIn = false;
							this.holdTime = 3.5f;
							return;
						}
					}
				}
				else
				{
					this.alpha = Math.Max(0f, this.alpha - elapsedTime * 2f);
					if (this.alpha == 0f)
					{
						// After the fade-out, the shown id leaves the queue and the next one
						// starts fading in.
						this.pending.RemoveAt(0);
						this.fadingIn = true;
					}
				}
			}
		}

		public void Draw(SpriteBatch spriteBatch)
		{
			if (this.pending.Count > 0)
			{
				PropDefinition definition = this.definitions[this.pending[0]];
				Color color = this.fillColor * this.alpha;
				Color color2 = this.borderColor * this.alpha;
				// The 350 by 72 banner is centred horizontally and slides up from the bottom edge
				// as alpha grows. At alpha 0.5 its top sits 36 pixels above the bottom.
				Rectangle rectangle = new Rectangle((SaveableGameComponent.BaseResolution.X - 350) / 2, (int)((float)SaveableGameComponent.BaseResolution.Y - 72f * this.alpha), 350, 72);
				spriteBatch.Begin();
				// A rectangle 3 pixels larger on every side is drawn first and shows as the
				// border.
				DrawingManager.DrawFilledRectangle(1, new Rectangle(rectangle.X - 3, rectangle.Y - 3, rectangle.Width + 6, rectangle.Height + 6), color2, true, spriteBatch);
				DrawingManager.DrawFilledRectangle(1, rectangle, color, true, spriteBatch);
				spriteBatch.Draw(definition.Texture, new Vector2((float)(rectangle.X + 4), (float)rectangle.Y + (float)rectangle.Height * 0.5f), null, Color.White * this.alpha, 0f, new Vector2(0f, (float)definition.Texture.Height * 0.5f), 1f, SpriteEffects.None, 0f);
				spriteBatch.DrawString(this.font, definition.Name, new Vector2((float)(rectangle.X + 4 + definition.Texture.Width + 4), (float)rectangle.Y + (float)rectangle.Height * 0.5f), Color.Black * this.alpha, 0f, new Vector2(0f, this.font.MeasureString(definition.Name).Y * 0.5f), this.textScale, SpriteEffects.None, 0f);
				spriteBatch.End();
			}
		}
	}
}
