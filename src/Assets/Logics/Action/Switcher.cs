/*
 * Runs one named state callback at a time. Callbacks are registered by name, and Switch only
 * records a request. The next Update first ticks the current callback, then applies the request:
 * it sends Deactivate to the old callback, resets the timer, and sends Activate then Update to the
 * new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Switcher : MonoBehaviour
{
    /// <summary>
    /// Holds the requested state name; Update reads it and clears the pending request flag.
    /// </summary>
    string candidate = null;
    bool next;
    /// <summary>
    /// Seconds since the last switch, passed to every call of the callback.
    /// </summary>
    float timer;
    string currentName = null;
    Action<SwitcherEvent, float> currentMethod;
    Dictionary<string, Action<SwitcherEvent, float>> cases;

    public static Switcher Attach(GameObject obj)
    {
        Switcher s = obj.GetComponent<Switcher>();
        if (s == null) { return obj.AddComponent<Switcher>(); } else { return s; }
    }

    public string current { get { return currentName; } }

    private void Awake()
    {
        cases = new Dictionary<string, Action<SwitcherEvent, float>>();
    }

    public void Add(string name, Action<SwitcherEvent, float> c)
    {
        // Null or empty names are ignored here because Update treats them as a request to clear
        // the current state.
        if (name != null && name != string.Empty)
        {
            cases[name] = c;
        }
    }

    public void Remove(string name)
    {
        cases.Remove(name);
    }

    public void Switch(string name)
    {
        // Only the last request made before the next Update is applied.
        candidate = name;
        next = true;
    }

    public int Count { get { return cases.Count; } }

    private void Update()
    {
        timer += Time.deltaTime;
        if(currentMethod != null)
        {
            currentMethod(SwitcherEvent.Update, timer);
        }
        if (next)
        {
            next = false;
            // A null or empty name stops the current state. A name that is not registered drops
            // the request and leaves the current state running.
            if(candidate == null || candidate == string.Empty)
            {
                //no case
                if (currentMethod != null)
                {
                    currentMethod(SwitcherEvent.Deactivate, timer);
                }
                timer = 0;
                currentName = null;
                currentMethod = null;
            }
            else if (cases.ContainsKey(candidate))
            {
                //case
                string name = candidate;
                Action<SwitcherEvent, float> method = cases[candidate];
                if (currentMethod != null)
                {
                    currentMethod(SwitcherEvent.Deactivate, timer);
                }
                timer = 0;
                currentName = name;
                currentMethod = method;
                // The new state gets Update at timer 0 in the same frame; switching to the current
                // name restarts it the same way.
                currentMethod(SwitcherEvent.Activate, timer);
                currentMethod(SwitcherEvent.Update, timer);
            }
        }
    }
}
