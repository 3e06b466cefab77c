using System;

/// <summary>
/// A float kept as its bits XORed with a per-instance random key, so the plain value is not in
/// memory; the value reads back bit for bit.
/// </summary>
public class yyFloatCrypto
{
    private readonly int key = Random.Shared.Next(int.MinValue, int.MaxValue);
    private int data;

    public yyFloatCrypto()
    {
        Value = 0f;
    }

    public float Value
    {
        get { return BitConverter.Int32BitsToSingle(data ^ key); }
        set { data = BitConverter.SingleToInt32Bits(value) ^ key; }
    }
}
