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

    /// <summary>Forgets the items and the array.</summary>
    public void Release()
    {
        size = 0;
        buffer = null;
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            Grow();
        }
        buffer[size++] = item;
    }

    public void Insert(int index, T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            Grow();
        }
        if (index > -1 && index < size)
        {
            Array.Copy(buffer, index, buffer, index + 1, size - index);
            buffer[index] = item;
            ++size;
        }
        else
        {
            Add(item);
        }
    }

    public bool Contains(T item)
    {
        return IndexOf(item) != -1;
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

    /// <summary>Removes and returns the last item.</summary>
    public T Pop()
    {
        if (buffer != null && size != 0)
        {
            T val = buffer[--size];
            buffer[size] = default(T);
            return val;
        }
        return default(T);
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

    public delegate int CompareFunc(T left, T right);

    public void Sort(CompareFunc comparer)
    {
        if (size > 1)
        {
            // Insertion sort keeps equal items in their order.
            for (int i = 1; i < size; ++i)
            {
                T item = buffer[i];
                int j = i - 1;
                while (j >= 0 && comparer(buffer[j], item) > 0)
                {
                    buffer[j + 1] = buffer[j];
                    --j;
                }
                buffer[j + 1] = item;
            }
        }
    }
}
