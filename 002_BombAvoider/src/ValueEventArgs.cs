using System;

/// <summary>
/// Event arguments carrying a single integer value.
/// </summary>
public sealed class ValueEventArgs : EventArgs
{
    private int value;

    public ValueEventArgs(int value)
    {
        this.value = value;
    }

    public int GetValue()
    {
        return this.value;
    }
}
