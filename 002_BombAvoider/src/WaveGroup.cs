/*
 * Holds a wave's vehicle spawns; AddItem appends one and adds its Slot to the running TotalSize.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

internal sealed class WaveGroup
{
	public int TotalSize; public float MaxLimit = float.MaxValue;
	public List<VehicleSpawn> Overflow = new List<VehicleSpawn>();
	public List<VehicleSpawn> Items = new List<VehicleSpawn>();


	public void AddItem(VehicleSpawn item)
	{
		this.Items.Add(item);
		this.TotalSize += item.Slot;
	}
};
