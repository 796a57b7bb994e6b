using System.Collections.Generic;

namespace Data
{
	/// <summary>
	/// Lookup tables keyed by character. Every table must hold all four characters or the getters
	/// fall back to defaults.
	/// </summary>
	public class PlayerVariousCData
	{
		public static Dictionary<PLAYER_CHARACTER, string> PCtypeToFighterSpriteSet;
		public static Dictionary<PLAYER_CHARACTER, string> PCtypeToSupporterSpriteSet;
		public static Dictionary<PLAYER_CHARACTER, SNSSimulator.eID> PCtypeToFighterSNSCharaType;
		public static Dictionary<PLAYER_CHARACTER, SNSSimulator.eID> PCtypeToSupporterSNSCharaType;
		/// <summary>
		/// Cow01 uses a shadow one and a half times wider than the others.
		/// </summary>
		public static Dictionary<PLAYER_CHARACTER, float> PCtypeToShadowScaleDiameter;
		/// <summary>
		/// Only Cow01 uses sweat type 1; the rest use 0.
		/// </summary>
		public static Dictionary<PLAYER_CHARACTER, int> PCtypeToSweatType;
		public enum SWEAT_TYPE { Small = 0 }

		static PlayerVariousCData()
		{
			Dictionary<PLAYER_CHARACTER, string> dictionary = new Dictionary<PLAYER_CHARACTER, string>();
			dictionary.Add(PLAYER_CHARACTER.Cat01, "Player01SpriteSet");
			dictionary.Add(PLAYER_CHARACTER.Fox01, "EnemyFox01SpriteSet");
			dictionary.Add(PLAYER_CHARACTER.Cow01, "EnemyCow01SpriteSet");
			dictionary.Add(PLAYER_CHARACTER.Penguin01, "EnemyPenguin01SpriteSet");
			PCtypeToFighterSpriteSet = dictionary;
			dictionary = new Dictionary<PLAYER_CHARACTER, string>();
			dictionary.Add(PLAYER_CHARACTER.Cat01, "PSupporter01SpriteSet");
			dictionary.Add(PLAYER_CHARACTER.Fox01, "ESupporter03SpriteSet");
			dictionary.Add(PLAYER_CHARACTER.Cow01, "ESupporter04SpriteSet");
			dictionary.Add(PLAYER_CHARACTER.Penguin01, "ESupporter05SpriteSet");
			PCtypeToSupporterSpriteSet = dictionary;
			Dictionary<PLAYER_CHARACTER, SNSSimulator.eID> dictionary2 = new Dictionary<PLAYER_CHARACTER, SNSSimulator.eID>();
			dictionary2.Add(PLAYER_CHARACTER.Cat01, SNSSimulator.eID.FighterCat);
			dictionary2.Add(PLAYER_CHARACTER.Fox01, SNSSimulator.eID.FighterFox);
			dictionary2.Add(PLAYER_CHARACTER.Cow01, SNSSimulator.eID.FighterCow);
			dictionary2.Add(PLAYER_CHARACTER.Penguin01, SNSSimulator.eID.FighterPenguin);
			PCtypeToFighterSNSCharaType = dictionary2;
			dictionary2 = new Dictionary<PLAYER_CHARACTER, SNSSimulator.eID>();
			dictionary2.Add(PLAYER_CHARACTER.Cat01, SNSSimulator.eID.SupporterJK);
			dictionary2.Add(PLAYER_CHARACTER.Fox01, SNSSimulator.eID.SupporterMIKO);
			dictionary2.Add(PLAYER_CHARACTER.Cow01, SNSSimulator.eID.SupporterCHEF);
			dictionary2.Add(PLAYER_CHARACTER.Penguin01, SNSSimulator.eID.SupporterINUIT);
			PCtypeToSupporterSNSCharaType = dictionary2;
			Dictionary<PLAYER_CHARACTER, float> dictionary3 = new Dictionary<PLAYER_CHARACTER, float>();
			dictionary3.Add(PLAYER_CHARACTER.Cat01, 1f);
			dictionary3.Add(PLAYER_CHARACTER.Fox01, 1f);
			dictionary3.Add(PLAYER_CHARACTER.Cow01, 1.5f);
			dictionary3.Add(PLAYER_CHARACTER.Penguin01, 1f);
			PCtypeToShadowScaleDiameter = dictionary3;
			Dictionary<PLAYER_CHARACTER, int> dictionary4 = new Dictionary<PLAYER_CHARACTER, int>();
			dictionary4.Add(PLAYER_CHARACTER.Cat01, 0);
			dictionary4.Add(PLAYER_CHARACTER.Fox01, 0);
			dictionary4.Add(PLAYER_CHARACTER.Cow01, 1);
			dictionary4.Add(PLAYER_CHARACTER.Penguin01, 0);
			PCtypeToSweatType = dictionary4;
		}

		/// <summary>
		/// A character missing from the table still yields the bare folder path
		/// "Prefabs/BoxGame/SpriteSet/", not null.
		/// </summary>
		public static string GetFighterSpriteSetFullPath()
		{
			string text = string.Empty;
			PLAYER_CHARACTER currentPlayerCharacter = PlayerDataManager.GetCurrentPlayerCharacter();
			if (PCtypeToFighterSpriteSet.ContainsKey(currentPlayerCharacter))
			{
				text = PCtypeToFighterSpriteSet[currentPlayerCharacter];
			}
			return "Prefabs/BoxGame/SpriteSet/" + text;
		}

		/// <summary>
		/// Same folder as the fighter sets, with the same fallback to the bare folder path.
		/// </summary>
		public static string SuppoterSpriteSetFullPath()
		{
			string text = string.Empty;
			PLAYER_CHARACTER currentPlayerCharacter = PlayerDataManager.GetCurrentPlayerCharacter();
			if (PCtypeToSupporterSpriteSet.ContainsKey(currentPlayerCharacter))
			{
				text = PCtypeToSupporterSpriteSet[currentPlayerCharacter];
			}
			return "Prefabs/BoxGame/SpriteSet/" + text;
		}

		/// <summary>
		/// Falls back to FighterCat when the current character has no entry.
		/// </summary>
		public static SNSSimulator.eID GetFighterSNSCharaType()
		{
			PLAYER_CHARACTER currentPlayerCharacter = PlayerDataManager.GetCurrentPlayerCharacter();
			if (PCtypeToFighterSNSCharaType.ContainsKey(currentPlayerCharacter))
			{
				return PCtypeToFighterSNSCharaType[currentPlayerCharacter];
			}
			return SNSSimulator.eID.FighterCat;
		}

		/// <summary>
		/// Falls back to SupporterJK when the current character has no entry.
		/// </summary>
		public static SNSSimulator.eID GetSupporterSNSCharaType()
		{
			PLAYER_CHARACTER currentPlayerCharacter = PlayerDataManager.GetCurrentPlayerCharacter();
			if (PCtypeToSupporterSNSCharaType.ContainsKey(currentPlayerCharacter))
			{
				return PCtypeToSupporterSNSCharaType[currentPlayerCharacter];
			}
			return SNSSimulator.eID.SupporterJK;
		}
	}
}
