using System;

/// <summary>
/// A long kept XORed with a per-instance random key, so the plain value is not in memory.
/// </summary>
public class yyLongCrypto
{
    private readonly long key = Random.Shared.NextInt64(long.MinValue, long.MaxValue);
    private long data;

    public yyLongCrypto()
    {
        Value = 0;
    }

    public long Value
    {
        get { return data ^ key; }
        set { data = value ^ key; }
    }
}
