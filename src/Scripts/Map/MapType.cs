/// <summary>
/// マップの種類を配列化する
/// </summary>
public enum MapType
{
	Ground = 0,//地面
	Water = 1,//水
	SomeThing = 2,//その他

};
