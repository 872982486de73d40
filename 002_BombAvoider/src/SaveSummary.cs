/*
 * Copies a high-score entry's player name, map name, score and timestamp into a summary; a null
 * entry leaves every field at its default value.
 */
using System;

public sealed class SaveSummary
{
    public string Name;

    public string FilePath;

    public int Level;

    public bool IsLoaded;

    public DateTime LastModified;

    public SaveSummary(HighScoreEntry copy_arg)
    {
        if (copy_arg != null)
        {
            Name = copy_arg.PlayerName;
            FilePath = copy_arg.MapName;
            Level = copy_arg.Score;
            LastModified = copy_arg.Timestamp;
            IsLoaded = false;
        }
    }
}
