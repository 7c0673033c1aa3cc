/// <summary>
/// 通知用の定数
/// </summary>
public enum SwitcherEvent
{
	/// <summary>
	/// アクティベートされた時に使われる定数
	/// </summary>
	Activate,
	/// <summary>
	/// 更新時に使われる定数
	/// </summary>
	Update,
	/// <summary>
	/// ディアクティベートされたときに使われる定数
	/// </summary>
	Deactivate
}
