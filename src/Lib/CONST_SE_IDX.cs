namespace Lib
{
	/// <summary>
	/// SEの登録番号: the common submit sound that each scene registers at slot 0.
	/// </summary>
	public enum CONST_SE_IDX
	{
		CURSOL00 = 0,
	}
}
