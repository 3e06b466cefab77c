// Stand-in for NGUI 3's BetterList<T>: a list over a plain array with public `buffer` and `size`
// (the race code reads `size` and indexes it; foreach walks the first `size` items).
using System;
using System.Collections.Generic;

public class BetterList<T>
{
    public T[] buffer;
    public int size = 0;

    public IEnumerator<T> GetEnumerator()
    {
        if (buffer != null)
        {
            for (int i = 0; i < size; ++i)
            {
                yield return buffer[i];
            }
        }
    }

    public T this[int i]
    {
        get { return buffer[i]; }
        set { buffer[i] = value; }
    }

    void Grow()
    {
        int capacity = (buffer == null) ? 32 : Math.Max(buffer.Length << 1, 32);
        T[] newList = new T[capacity];
        if (buffer != null && size > 0)
        {
            Array.Copy(buffer, newList, size);
        }
        buffer = newList;
    }

    /// <summary>Forgets the items but keeps the array.</summary>
    public void Clear()
    {
        size = 0;
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            Grow();
        }
        buffer[size++] = item;
    }

    public int IndexOf(T item)
    {
        if (buffer == null)
        {
            return -1;
        }
        EqualityComparer<T> comparer = EqualityComparer<T>.Default;
        for (int i = 0; i < size; ++i)
        {
            if (comparer.Equals(buffer[i], item))
            {
                return i;
            }
        }
        return -1;
    }

    public bool Remove(T item)
    {
        int index = IndexOf(item);
        if (index == -1)
        {
            return false;
        }
        RemoveAt(index);
        return true;
    }

    public void RemoveAt(int index)
    {
        if (buffer != null && index > -1 && index < size)
        {
            --size;
            Array.Copy(buffer, index + 1, buffer, index, size - index);
            buffer[size] = default(T);
        }
    }

    /// <summary>A copy of the items; an empty list gives null, as NGUI's trimmed buffer does.</summary>
    public T[] ToArray()
    {
        if (size == 0)
        {
            return null;
        }
        T[] result = new T[size];
        Array.Copy(buffer, result, size);
        return result;
    }
}
