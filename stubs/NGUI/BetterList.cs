// Stand-in for NGUI's BetterList<T>: a list with a public buffer and size, as NGUI's callers use it.
using System;
using System.Collections.Generic;

/// <summary>
/// Indexing outside size throws here, unlike NGUI's BetterList, which reads and writes the buffer
/// without that check.
/// </summary>
public class BetterList<T>
{
    public T[] buffer;
    public int size;

    public T this[int i]
    {
        get
        {
            if (i < 0 || i >= size) throw new ArgumentOutOfRangeException(nameof(i));
            return buffer[i];
        }
        set
        {
            if (i < 0 || i >= size) throw new ArgumentOutOfRangeException(nameof(i));
            buffer[i] = value;
        }
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; i++) yield return buffer[i];
    }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length)
        {
            T[] grown = new T[buffer == null ? 32 : buffer.Length * 2];
            if (size > 0) Array.Copy(buffer, grown, size);
            buffer = grown;
        }
        buffer[size++] = item;
    }

    public void RemoveAt(int index)
    {
        if (index < 0 || index >= size) throw new ArgumentOutOfRangeException(nameof(index));
        size--;
        Array.Copy(buffer, index + 1, buffer, index, size - index);
        buffer[size] = default(T);
    }

    /// <summary>Empties the list but keeps the buffer.</summary>
    public void Clear()
    {
        // Zeroes the used entries, which NGUI's Clear leaves in the buffer.
        if (buffer != null) Array.Clear(buffer, 0, size);
        size = 0;
    }

    /// <summary>Sorts in place; equal items keep their order.</summary>
    public void Sort(Comparison<T> comparer)
    {
        for (int i = 1; i < size; i++)
        {
            T item = buffer[i];
            int j = i - 1;
            for (; j >= 0 && comparer(buffer[j], item) > 0; j--) buffer[j + 1] = buffer[j];
            buffer[j + 1] = item;
        }
    }
}
