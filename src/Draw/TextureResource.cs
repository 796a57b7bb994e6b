using UnityEngine;
using Common;

namespace Draw {
	/// <summary>
	/// テクスチャ監理。各モードごとに必要な画像はツール側で用意すし、
	/// 必要なタイミングで動的に読み込むようにする
	/// 主に起動中にインスペクタから参照出来ない動的な変更に利用する
	/// </summary>
	public class TextureResource {
		// UIで参照したりはしない。使用時にDrawTimerで貼り付かせて使ってもらう。

		/// <summary>
		/// Loadeds the specified file_name.
		/// </summary>
		/// <returns>The specified.</returns>
		/// <param name="file_name">TextureAtras name.</param>
		public static Sprite Load( string file_name){
			// file_name is a path under a Resources folder without extension; null comes back when
			// nothing matches.
			return Resources.Load<Sprite>(file_name);
		}
		/// <summary>
		/// Loadeds the specified file_name.
		/// </summary>
		/// <returns>The specified.</returns>
		/// <param name="file_name">TextureAtras name.</param>
		/// <param name="sprite_idx">TextureAtras index.</param>
		public static Sprite LoadAtlas( string file_name, int sprite_idx){
			if( sprite_idx < 0 ){
				return null;
			}
			// Frames are found by name, e.g. "hero" with index 3 looks for "hero_3".
			var name = file_name + "_" + sprite_idx.ToString ();
			return LoadAtlas(file_name,name);
		}
		/// <summary>
		/// Loadeds the specified file_name.
		/// </summary>
		/// <returns>The specified.</returns>
		/// <param name="file_name">TextureAtras name.</param>
		/// <param name="sprite_name">TextureAtras name.</param>
		public static Sprite LoadAtlas( string file_name, string sprite_name){

			// Every sprite in the file is loaded on each call; null is returned when no name
			// matches exactly.
			Sprite[] sprites = Resources.LoadAll<Sprite>( file_name );
			return System.Array.Find(sprites,sprite => sprite.name.Equals(sprite_name));
		}
	}
}
