/*
 * Shared constants: the 48-by-80 world area and its edges, base IDs for 2D layers, addresses of
 * remote lists, message texts and button IDs.
 */
namespace Common
{
    /// <summary>
    /// 定義.
    /// </summary>
    public class Define 
    {
		// 座標のデフォルト値.
		public const float LEFT_EDGE_X 		=   0.0f;
		public const float RIGHT_EDGE_X 	=  48.0f;
		public const float TOP_EDGE_Y 		=  80.0f;
        public const float BOTTOM_EDGE_Y    =   0.0f;
		public const float DISPLAY_WIDTH	=  48.0f;
		public const float DISPLAY_HEIGHT	=  80.0f;
		public const int LAYER2D_START_ID_IN_LAYER = 1;                 ///< 2Dレイヤーのレイヤー内開始ID.
		public const int LAYER2D_START_ID_IN_SORTING_LAYER = 8;         ///< 2Dレイヤーのソーティングレイヤー内開始ID.
		/// <summary>
		/// Equals the sorting-layer start minus the layer start, 8 − 1.
		/// </summary>
		public const int LAYER2D_OFFSET = 7;        ///< 管理用の開始IDとのオフセット.

        public const string NCInfoURL  = "http://www.game-studio.example/product/gameProject/06_Nekopan/AppList_Android.txt";
        public const string NCPopupURL = "http://www.game-studio.example/product/gameProject/06_Nekopan/InfoList_Android.txt";
	    
	    public const int ADPU_ShowRate = 30;
	    public const string ADPU_PlayMovieText_Ask = "<color=#ff6f00>◆ひとやすみチャンス◆</color>\nＣＭを見て一息つくと\nパワーアップした状態でバトルに挑めるよ"; 
	    public const string ADPU_PlayMovieSuccess_Ahead = "ゆっくり休息して\n<color=#ff4324>";
	    public const string ADPU_PlayMovieSuccess_Behind = "</color>が大幅アップしたよ！\n<color=#803939>（次のバトルだけ有効だよ）</color>";

		/// <summary>
		/// ボタンID.
		/// </summary>
		public enum eButton
		{
			None = -1,
			/// <summary>
			/// Starts at 100, so the members that follow are 101 and 102.
			/// </summary>
			AddStamina = 100,	///<スタミナ追加ボタンが押された.
			YesNoDialog_Yes,	///<はい/いいえダイアログのはい.
			YesNoDialog_No,		///<はい/いいえダイアログのいいえ.
		};
    }
}
