using UnityEngine;

namespace Actor.Enemy {
	//AI種別
	public enum AI_Type
	{
		/// <summary>
		/// NONE is -1, so Beginner is 0 and NUM is 4, the count of real types.
		/// </summary>
		NONE = -1,					//無し
		Beginner,     				//初心者
		Light,      				//ライト級
		Middle,       				//ミドル級
		Heavy,						//ヘビー級
		NUM
	};
}
