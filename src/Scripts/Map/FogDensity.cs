public enum FogDensity
{
	/// <summary>
	/// 無し
	/// </summary>
	None,
	
	/// <summary>
	/// 希薄
	/// </summary>
	Sparse,
	
	/// <summary>
	/// 通常
	/// </summary>
	Normal,
	
	/// <summary>
	/// 高密度
	/// </summary>
	Dense,
	
	/// <summary>
	/// 究極
	/// </summary>
	Hard
};
