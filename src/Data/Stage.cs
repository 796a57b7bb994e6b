/*
 * Holds the settings of one stage: enemy type, fighter data file, background picture ID, the
 * player's stamina maximum and an experience value. The constructor looks up both sprite set file
 * names in StageCData's tables by enemy type. The path properties join fixed resource folders with
 * the stored file names.
 */
using Data;

namespace Data {
    //-------------------------------------------------------------------------------
    //@brief	ステージデータクラス
    //-------------------------------------------------------------------------------
    public class Stage {
		
		private const string _fighterDataPath = "Prefabs/BoxGame/Actor/";
		
		private const string _fighterSpriteSetPath = "Prefabs/BoxGame/SpriteSet/";
		
		private const string _suppoterSpriteSetPath = "Prefabs/BoxGame/SpriteSet/";
		
		private StageCData.ENEMY_TYPE _enemyType;
		
		private string _fighterDataFile;
		
		private string _fighterSpriteSetFile;
		
		private string _supporterSpriteSetFile;
		
		private int _BGpictureID;

		private int _PlayerStaminaMax;
		
		private int _EXPvalue;
		
		public Stage(StageCData.ENEMY_TYPE _eType, string _fDFile, int _BGpicID, int _staminaMAX, int _exp) {
			this._enemyType = _eType;
			this._fighterDataFile = _fDFile;
			// The dictionary indexers throw KeyNotFoundException for an enemy type with no entry,
			// so every ENEMY_TYPE member needs a row in both sprite set tables.
			this._fighterSpriteSetFile = StageCData.EnemytypeToFighterSpriteSet[_eType];
			this._supporterSpriteSetFile = StageCData.EnemytypeToSupporterSpriteSet[_eType];
			this._BGpictureID = _BGpicID;
			this._PlayerStaminaMax = _staminaMAX;
			this._EXPvalue = _exp;
		}
		
		public StageCData.ENEMY_TYPE EnemyType {
			get { return _enemyType; }
		}
		
		public string FighterDataFullPath {
			// For example, "Prefabs/BoxGame/Actor/" plus "Enemy_B-1_Ctrl" gives
			// "Prefabs/BoxGame/Actor/Enemy_B-1_Ctrl", with no separator added.
			get { return (_fighterDataPath + _fighterDataFile); }
		}
		
		public string FighterSpriteSetFullPath {
			get { return (_fighterSpriteSetPath + _fighterSpriteSetFile); }
		}
		
		public string SuppoterSpriteSetFullPath {
			get { return (_suppoterSpriteSetPath + _supporterSpriteSetFile); }
		}
		
		public int BGpictureID {
			get { return this._BGpictureID; }
		}

		public int PlayerStaminaMax {
			get { return this._PlayerStaminaMax; }
		}
		
		public int EXPvalue {
			get { return this._EXPvalue; }
		}
	}
}
