using UnityEngine;

/// <summary>
/// ポーズ画面の処理
/// </summary>
public class PauseButtonHandler : MonoBehaviour {
	
	/// <summary>
	/// ポーズボタンを押した時の処理
	/// </summary>
	private void OnClick()
	{
		// ボタンは無効に
		BroadcastMessage("Deactivate", SendMessageOptions.DontRequireReceiver);

		// シーンの終わりにフェードアウト
		SendMessage("FadeOut", "EndScene", SendMessageOptions.RequireReceiver);
	}
	
	/// <summary>
	/// シーンの終わり
	/// </summary>
	private void EndScene()
	{
		// 次のシーンを開く
		Application.LoadLevel("TitleScene");
	}
}
