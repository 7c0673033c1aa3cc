/*
 * Holds a text array and a texture as data, with no behavior.
 */
using UnityEngine;

public class TextEmitter : MonoBehaviour
{
    public string[] text;
    public Texture2D texture;
}
