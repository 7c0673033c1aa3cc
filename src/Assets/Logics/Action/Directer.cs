/*
 * Produces a wandering unit heading on the XZ plane; each call turns the previous heading by half
 * a turn plus a random angle whose spread is set by range.
 */
using System;
using UnityEngine;

public class Directer : MonoBehaviour
{
    Vector2 predir;
    float mRange;
    float variance;
    bool useCos = true;

    public float range
    {
        get
        {
            return mRange;
        }
        set
        {
            mRange = Mathf.Clamp(value, 0, Mathf.PI * 1.9f);
            float xOverA = mRange / Mathf.PI / 2.0f;
            // variance = atanh(range/2π)/2.58, so a deviation of 2.58·variance maps through tanh
            // to an angle of exactly range; range π gives about 0.213.
            variance = Mathf.Log((1 + xOverA) / (1 - xOverA)) / 2.0f / 2.58f;
        }
    }

    public static Directer Attach(GameObject obj)
    {
        Directer d = obj.GetComponent<Directer>();
        if(d == null) { return obj.AddComponent<Directer>(); } else { return d; }
    }

    private void Awake()
    {
        float d = UnityEngine.Random.Range(0, 2 * Mathf.PI);
        predir = new Vector2(Mathf.Cos(d), Mathf.Sin(d));
        range = Mathf.PI;
    }

    public Vector3 GetDirection()
    {
        // A Box–Muller normal sample, alternating its cos and sin halves, is squashed by tanh so
        // the angle stays inside ±2π.
        float r = Mathf.Sqrt(-2.0f * Mathf.Log(UnityEngine.Random.value));
        float a = 2 * UnityEngine.Random.value * Mathf.PI;
        float deviation = variance * r * (useCos ? Mathf.Cos(a) : Mathf.Sin(a));
        useCos = !useCos;
        float angle = 2 * Mathf.PI * (float)Math.Tanh(deviation);
        float s = Mathf.Sin(angle);
        float c = Mathf.Cos(angle);
        predir = new Vector2(-predir.x * c + predir.y * s, -predir.x * s - predir.y * c);
        return new Vector3(predir.x, 0.0f, predir.y);
    }
}
