/// <summary>
/// 味方の状態
/// </summary>
public enum AllyState
{
	/// <summary>
	/// 行動中
	/// </summary>
	Action = 1,
	
	/// <summary>
	/// ダメージ処理中
	/// </summary>
	Damaged = 2,
	
	/// <summary>
	/// 自由に動ける
	/// </summary>
	Free = 0
}
