using System;

/// <summary>
/// An int kept XORed with a per-instance random key, so the plain value is not in memory.
/// </summary>
public class yyIntCrypto
{
    private readonly int key = Random.Shared.Next(int.MinValue, int.MaxValue);
    private int data;

    public yyIntCrypto()
    {
        Value = 0;
    }

    public int Value
    {
        get { return data ^ key; }
        set { data = value ^ key; }
    }
}
