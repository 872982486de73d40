/*
 * Holds four public fields for one score record and has no behavior.
 */
using System;

public sealed class HighScoreEntry
{
    public String PlayerName;
    public String MapName;
    public Int32 Score;
    public DateTime Timestamp;
}
