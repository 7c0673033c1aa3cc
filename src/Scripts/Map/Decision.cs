public enum Decision
{
	/// <summary>
	/// 占拠しに行く（一度きり）
	/// </summary>
	Once,
	
	/// <summary>
	/// 占拠しに行く（占拠が完了するまで）
	/// </summary>
	Occupy,
	
	/// <summary>
	/// 待機中
	/// </summary>
	Idle,
	
	/// <summary>
	/// 占拠を要請中（一度きり）
	/// </summary>
	RequestOnce,
	
	/// <summary>
	/// 占拠を要請中（占拠が完了するまで）
	/// </summary>
	RequestOccupy
}
