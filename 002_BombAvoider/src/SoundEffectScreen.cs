/*
 * Creates the SoundManager instance that maps 19 keys to SoundEffect assets, all loaded in the
 * constructor from the given ContentManager. Show builds a new instance, stores it as
 * SoundManager.current and then calls ResetCategory for SoundCue.a and SoundCue.c. ScrollingHazard
 * uses keys registered here for its two persistent sounds and its collision sound, so those play
 * only while an instance of this class is current.
 */
using System;

using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

internal sealed class SoundEffectScreen : SoundManager
{
    /// <summary>
    /// The constructor is protected, so Show is the only way to create an instance. Every asset is
    /// loaded at once, so a missing asset makes the load fail during construction.
    /// </summary>
    protected SoundEffectScreen(String name, ContentManager content) : base(name, content)
    {
        this.sounds.Add(StringTable.a(68817443), content.Load<SoundEffect>(StringTable.a(68816910)));
        this.sounds.Add(StringTable.a(68817000), content.Load<SoundEffect>(StringTable.a(68817020)));
        this.sounds.Add(StringTable.a(68816988), content.Load<SoundEffect>(StringTable.a(68817322)));
        this.sounds.Add(StringTable.a(68817286), content.Load<SoundEffect>(StringTable.a(68817301)));
        this.sounds.Add(StringTable.a(68818267), content.Load<SoundEffect>(StringTable.a(68817390)));
        this.sounds.Add(StringTable.a(68817358), content.Load<SoundEffect>(StringTable.a(68817186)));
        this.sounds.Add(StringTable.a(68817155), content.Load<SoundEffect>(StringTable.a(68817173)));
        this.sounds.Add(StringTable.a(68817265), content.Load<SoundEffect>(StringTable.a(68817219)));
        this.sounds.Add(StringTable.a(68817247), content.Load<SoundEffect>(StringTable.a(68820667)));
        this.sounds.Add(StringTable.a(68816937), content.Load<SoundEffect>(StringTable.a(68820705)));
        this.sounds.Add(StringTable.a(68820672), content.Load<SoundEffect>(StringTable.a(68820694)));
        this.sounds.Add(StringTable.a(68820534), content.Load<SoundEffect>(StringTable.a(68820487)));
        this.sounds.Add(StringTable.a(68817614), content.Load<SoundEffect>(StringTable.a(68820578)));
        this.sounds.Add(StringTable.a(68820545), content.Load<SoundEffect>(StringTable.a(68820563)));
        this.sounds.Add(StringTable.a(68820911), content.Load<SoundEffect>(StringTable.a(68820869)));
        this.sounds.Add(StringTable.a(68820965), content.Load<SoundEffect>(StringTable.a(68820987)));
        this.sounds.Add(StringTable.a(68820955), content.Load<SoundEffect>(StringTable.a(68820783)));
        this.sounds.Add(StringTable.a(68820749), content.Load<SoundEffect>(StringTable.a(68820767)));
        this.sounds.Add(StringTable.a(68820859), content.Load<SoundEffect>(StringTable.a(68820811)));

    }

    public static void Show(String name, ContentManager content)
    {
        // Swaps in the new instance before the two ResetCategory calls, so those calls run after
        // it is current.
        SoundManager.current = new SoundEffectScreen(name, content);
        SoundManager.ResetCategory(SoundCue.a);
        SoundManager.ResetCategory(SoundCue.c);

    }
}
