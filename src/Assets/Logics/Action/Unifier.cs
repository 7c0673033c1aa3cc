/*
 * Builds a save key from the current play id, the object's name and its position at Awake to three
 * decimals. If storage marks that key dead, the object is destroyed.
 */
using UnityEngine;

public class Unifier : MonoBehaviour
{
    string uniqueId;

    public static Unifier Attach(GameObject obj)
    {
        Unifier u = obj.GetComponent<Unifier>();
        if (u == null) { return obj.AddComponent<Unifier>(); } else { return u; }
    }

    private void Awake()
    {
        uniqueId = StrageSingleton.CurrentMainPlay.Current + "/Dead/" + gameObject.name + "/" + transform.position.ToString("F3");
        if (StrageSingleton.CurrentStrage.ReadBool(uniqueId, false))
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The key is marked dead before destroying, so the object is removed again at its next Awake.
    /// </summary>
    public void DestroyForever()
    {
        StrageSingleton.CurrentStrage.WriteBool(uniqueId, true);
        Destroy(gameObject);
    }
}
