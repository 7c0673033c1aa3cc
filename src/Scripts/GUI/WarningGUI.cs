/*
 * Each GUI pass draws a skinned vertical column holding a "Warning" label and an empty label.
 */
using UnityEngine;

public class WarningGUI : MonoBehaviour {

    /// <summary>
    /// 使用するカスタムスキン
    /// </summary>
    public GUISkin WarningSkin;

    /// <summary>
    /// 文字を表示する
    /// </summary>
    void OnGUI()
    {
        GUI.skin = WarningSkin;
        // On a 1000x800 screen the area is x=100, y=120, 800 wide, 600 tall.
        GUILayout.BeginArea(new Rect(Screen.width * 0.1f, Screen.height * 0.15f, Screen.width * 0.8f, Screen.height * 0.75f));
        GUILayout.BeginVertical();

        // Warningを表示
        GUILayout.Label("Warning");

        // テキストを表示
        GUILayout.Label(string.Empty);


        GUILayout.EndVertical();
        GUILayout.EndArea();
    }
}
