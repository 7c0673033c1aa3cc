/// <summary>
/// Cubeの面
/// </summary>
public enum CubeFace
{
	/// <summary>
	/// 右
	/// </summary>
	Right,
	
	/// <summary>
	/// 左
	/// </summary>
	Left,
	
	/// <summary>
	/// 上
	/// </summary>
	Top,
	
	/// <summary>
	/// 下
	/// </summary>
	Bottom,
	
	/// <summary>
	/// 前
	/// </summary>
	Front,
	
	/// <summary>
	/// 後ろ
	/// </summary>
	Back
};
