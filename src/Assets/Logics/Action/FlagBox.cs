/*
 * Keeps named boolean flags per object and reports when each one turns on or off. Set only writes
 * a pending bit mask. LateUpdate then commits that mask to the readable one and records which bits
 * changed. Get, Flagged and Unflagged all reflect the last commit, so a Set becomes visible only
 * after the next LateUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlagBox : MonoBehaviour
{
    Dictionary<string, int> keys;
    long flags;
    long buf;
    long flagged;
    long unflagged;

    public static FlagBox Attach(GameObject obj)
    {
        FlagBox b = obj.GetComponent<FlagBox>();
        if (b == null) { return obj.AddComponent<FlagBox>(); } else { return b; }
    }

    private void Awake()
    {
        keys = new Dictionary<string, int>();
    }

    /// <summary>
    /// Gives each new key the next bit index in the order keys are first used, so even reading an
    /// unknown key registers it.
    /// </summary>
    private int KeyToIndex(string key)
    {
        if (keys.ContainsKey(key))
        {
            return keys[key];
        }
        else
        {
            keys.Add(key, keys.Count);
            return keys.Count - 1;
        }
    }

    public void Set(string key, bool val)
    {
        if (val) { buf |= 1L << (KeyToIndex(key) & 63); } else { buf &= ~(1L << (KeyToIndex(key) & 63)); }
    }

    public bool Get(string key)
    {
        return !((flags & (1L << KeyToIndex(key))) == 0L);
    }

    public bool Flagged(string key)
    {
        return !((flagged & (1L << KeyToIndex(key))) == 0L);
    }

    public bool Unflagged(string key)
    {
        return !((unflagged & (1L << KeyToIndex(key))) == 0L);
    }

    private void LateUpdate()
    {
        // Example: committed 0b01 and pending 0b10 give changed 0b11, flagged 0b10 and unflagged
        // 0b01; if nothing is Set before the next frame, both edge masks go back to zero.
        long changed = buf ^ flags;
        flagged = changed & buf;
        unflagged = changed & ~buf;
        flags = buf;
    }
}
