using UnityEngine;

/// <summary>
/// Piecewise-linear curve. Keys must be added in ascending x order, because evaluate scans for the
/// first key whose x is not below the input.
/// </summary>
public class LinearCurve  {
    
    private BetterList<CurveKey> list_key;
    /// <summary>
    /// Mirrors the key count, stored as a float.
    /// </summary>
    public float length;
    public struct CurveKey
    {
        public CurveKey(float keyX, float keyY)
        {
            x = keyX;
            y = keyY;
        }

        public float x;
        public float y;
    };
    public LinearCurve()
    {
        list_key = new BetterList< CurveKey>();
    }

    public void addKey(CurveKey key)
    {
        list_key.Add(key);
        length = list_key.size;
    }
    
    public void removeKeyAt(int pos)
    {
        if (pos < list_key.size)
        {
            list_key.RemoveAt(pos);
        }
        length = list_key.size;
    }

    /// <summary>
    /// Returns 0 when there are no keys, or when the key left of x has y of 0. Example with keys
    /// (1,2) and (3,6): x=2 gives gradient 2, constant 0, result 4. At or below the first key and
    /// past the last, the end key's y is returned.
    /// </summary>
    public float evaluate(float x)
    {
        if (list_key.size == 0)
        {
            return 0.0f;
        }

        int cursor_key = 0;
        int cursor_after = list_key.size;
            
        for (int i = 0; i < list_key.size; ++i)
        {
            if (list_key[i].x < x)
            {
                cursor_key = i;
                continue;
            }
            else
            {
                cursor_after = i;
                break;
            }
        }

        CurveKey key = list_key[cursor_key];
        if (cursor_after == 0 || cursor_after == list_key.size)
        { // No key on one side of x: cursor_key is that end key
            return key.y;
        }
        CurveKey after = list_key[cursor_after];

        if (key.y == 0.0f)
        { // No object exists
            return 0.0f;
        }

        float gradient = (after.y - key.y) / (after.x - key.x);
        float constant = key.y - gradient * key.x;

        return gradient * x + constant;
    }
}
