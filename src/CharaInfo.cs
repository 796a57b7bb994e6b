/*
 * Holds fixed display text for each playable character (names, type, description, attack and
 * special) and returns it by character enum.
 */
using Data;

public class CharaInfo {

    
    public string name_f;
    public string name_p;
    public string type;
    public string detail;

    public string attack;
    public string attack_detail;

    public string special;
    public string special_detail;

	public CharaInfo( string _name_f, string _name_p, string _type, string _detail, string _attack, string _attack_detail, string _special, string _special_detail ){
		name_f = _name_f;
		name_p = _name_p;
		type = _type;
		detail = _detail;
		attack = _attack;
		attack_detail = _attack_detail;
		special = _special;
		special_detail = _special_detail;
	}

	/// <summary>
	/// Casts the enum to int and uses it as an index, so values 0 to 3 give cat, fox, cow and
	/// penguin in that order; any other value throws IndexOutOfRangeException.
	/// </summary>
	public static CharaInfo GetCharaInfo( PLAYER_CHARACTER ch ){ return arrayInfo[(int)ch]; }


	private static CharaInfo infoCat 	= new CharaInfo("コネコ"		,"なの"				,"<color=#008df9>ばんのうタイプ</color>"	,"猫パンチの切れ味だけはいっちょまえ\nどこにでもいる普通の飼いネコ"		,"いろいろ"		,"戦いの中で覚えた技を使えるよ"	, "いろいろ"		,"戦いの中で覚えた技を使えるよ");
	private static CharaInfo infoFox 	= new CharaInfo("ツネチカ"	,"稀"				,"<color=#f7a900>けんぽうタイプ</color>"	,"キツネにして西條流古武術の使い手\n技はストイックだが性格はオッサン"		,"稲荷三連"		,"背中からの体当たりでしめる基本コンボ"	, "稲荷重ね"			,"腕を振り下ろし気を放つ！ 必要SP:45");
	private static CharaInfo infoCow 	= new CharaInfo("フォード"	,"シェフ牛越"			,"<color=#f71000>のうきんタイプ</color>"	,"「力こそパワー」を体現する猛牛\n強さＡ５ランクを自称する"		,"ニクパンチ"	,"ため時間固定の高威力パンチ"		, "ニクバスチュー"	,"力任せの暴走ラッシュ！ 必要SP:100");
	private static CharaInfo infoPenguin = new CharaInfo("グラタン"	,"ペンギンラヴァー"	,"<color=#2f4f73>とっしんタイプ</color>"	,"石頭を活かした特攻（ブッコミ）が十八番\n武闘派マカロニペンギン"	,"マカロニヘッド","敵に向かって突進するすごい頭突き"	, "ドリームヘッド"	,"一撃必殺フライングバード！ 必要SP:120");


	/// <summary>
	/// Static initializers run in textual order, so the four entries above are already built here;
	/// moving this line above them would fill the array with nulls.
	/// </summary>
	private static CharaInfo[] arrayInfo = { infoCat, infoFox, infoCow, infoPenguin };

}
