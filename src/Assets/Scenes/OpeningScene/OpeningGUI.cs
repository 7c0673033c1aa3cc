using UnityEngine;

/// <summary>
/// シーンの最初の動きを担当
/// ロゴが表示->メインシーンに遷移
/// </summary>
public class OpeningGUI : MonoBehaviour
{
	/// <summary>
	/// 状態遷移を提供
	/// </summary>
	private Switcher switcher = null;

	/// <summary>
	/// ロゴ用の画像
	/// </summary>
	private GUITextureEx circleLogo = null;

	/// <summary>
	/// 操作説明用の画像
	/// </summary>
	private GUITextureEx control = null;

	/// <summary>
	/// フェード用
	/// </summary>
	private Fader fader = null;

	/// <summary>
	/// 操作説明用の問題を見てボタンの画像
	/// </summary>
	private GUITextureEx nextButton = null;


	/// <summary>
	/// 控えめな画面スクロールを操作説明に適用するため
	/// </summary>
	private Vector2 controlSlide = Vector2.zero;

	/// <summary>
	/// Load must run before the switcher is set up, so fader already exists when CircleLogo handles
	/// Activate and calls FadeIn.
	/// </summary>
	private void Start()
	{
		// レイヤーを設定
		InputSingleton.layer = InputSingleton.MENU_LAYER;

		// 背景画像をNULLにする
		GraphicsSingleton.background = null;

		// 素材を準備するメソッド
		Load();

		// Switcher担ぎこみ
		switcher = Switcher.Attach(gameObject);

		// 状況遷移を追加
		switcher.Add("CircleLogo", CircleLogo);

		// 最初の状態
		switcher.Switch("CircleLogo");
	}

	/// <summary>
	/// 素材を準備するメソッド
	/// </summary>
	private void Load()
	{
		// フェードを担ぎこみ
		fader = gameObject.AddComponent<Fader>();

		// フェードの色は黒
		fader.color = Color.black;

		// 一秒でフェードが終わるぜ
		fader.period = 1f;

		// CircleLogoを作る
		// URLは Specific/Scenes/OpeningScene/res/CircleLogoTexture
		circleLogo = GUITextureEx.CreateGUITexture(gameObject, Resources.Load("Specific/Scenes/OpeningScene/res/CircleLogoTexture") as Texture2D, 
        		                    new Vector2(0.5f, 0.5f), 1f, new Rect(0.0f, 0.0f, 1.0f, 1.0f), 0.5f);

		// Controlを作る
		// URLは Specific/Scenes/OpeningScene/res/ControlTexture
		control = GUITextureEx.CreateGUITexture(gameObject, Resources.Load("Specific/Scenes/OpeningScene/res/ControlTexture") as Texture2D, 
			                    new Vector2(0.5f, 0.5f), 1f, new Rect(0.0f, 0.0f, 1.0f, 1.0f), 0.5f);

		// 一旦表示OFF
		control.enabled = false;
	}


	/// <summary>
	/// CircleLogoに関するロジック
	/// </summary>
	private void CircleLogo(SwitcherEvent e, float t)
	{
		switch(e)
		{
		case SwitcherEvent.Activate:
			fader.FadeIn();
			break;
		case SwitcherEvent.Update:
			// The threshold of 2 is twice the 1 second fader period set in Load.
			if(t > 2f)
			{
				// Switching to null leaves no next state here; the move to MainScene is raised
				// only in the Deactivate case below.
				switcher.Switch(null);
			}
			break;
		case SwitcherEvent.Deactivate:
			FadeEndLogic.Raise("MainScene", 2.0f, 1f);
			break;
		}
	}
}
