/*
 * Maps each playable character to presentation data: fighter and supporter sprite set names,
 * SNSSimulator.eID values, a shadow scale and a sweat value. The static constructor fills all six
 * dictionaries once, before the class is first used, and each getter reads PlayerDataManager's
 * current character to choose an entry. Only Cat01, Fox01, Cow01 and Penguin01 have entries, so
 * any other character falls through to the getter's default.
 */
using System.Collections.Generic;

namespace Data
{
	public class PlayerVariousCData
	{
		public static Dictionary<PLAYER_CHARACTER, string> PCtypeToFighterSpriteSet;
		public static Dictionary<PLAYER_CHARACTER, string> PCtypeToSupporterSpriteSet;
		public static Dictionary<PLAYER_CHARACTER, SNSSimulator.eID> PCtypeToFighterSNSCharaType;
		public static Dictionary<PLAYER_CHARACTER, SNSSimulator.eID> PCtypeToSupporterSNSCharaType;
		/// <summary>
		/// Cow01 is the only character with a value other than 1, at 1.5.
		/// </summary>
		public static Dictionary<PLAYER_CHARACTER, float> PCtypeToShadowScaleDiameter;
		/// <summary>
		/// Cow01 maps to 1 and the other three characters to 0.
		/// </summary>
		public static Dictionary<PLAYER_CHARACTER, int> PCtypeToSweatType;
		public enum SWEAT_TYPE { Small = 0 }

		static PlayerVariousCData()
		{
			// Each table is built in a local and then assigned, and the local is given a fresh
			// Dictionary before the next table of the same type; reusing it without the new
			// allocation would make two public fields share one dictionary.
			Dictionary<PLAYER_CHARACTER, string> spriteSets = new Dictionary<PLAYER_CHARACTER, string>();
			spriteSets.Add(PLAYER_CHARACTER.Cat01, "Player01SpriteSet");
			spriteSets.Add(PLAYER_CHARACTER.Fox01, "EnemyFox01SpriteSet");
			spriteSets.Add(PLAYER_CHARACTER.Cow01, "EnemyCow01SpriteSet");
			spriteSets.Add(PLAYER_CHARACTER.Penguin01, "EnemyPenguin01SpriteSet");
			PCtypeToFighterSpriteSet = spriteSets;
			spriteSets = new Dictionary<PLAYER_CHARACTER, string>();
			spriteSets.Add(PLAYER_CHARACTER.Cat01, "PSupporter01SpriteSet");
			spriteSets.Add(PLAYER_CHARACTER.Fox01, "ESupporter03SpriteSet");
			spriteSets.Add(PLAYER_CHARACTER.Cow01, "ESupporter04SpriteSet");
			spriteSets.Add(PLAYER_CHARACTER.Penguin01, "ESupporter05SpriteSet");
			PCtypeToSupporterSpriteSet = spriteSets;
			Dictionary<PLAYER_CHARACTER, SNSSimulator.eID> snsTypes = new Dictionary<PLAYER_CHARACTER, SNSSimulator.eID>();
			snsTypes.Add(PLAYER_CHARACTER.Cat01, SNSSimulator.eID.FighterCat);
			snsTypes.Add(PLAYER_CHARACTER.Fox01, SNSSimulator.eID.FighterFox);
			snsTypes.Add(PLAYER_CHARACTER.Cow01, SNSSimulator.eID.FighterCow);
			snsTypes.Add(PLAYER_CHARACTER.Penguin01, SNSSimulator.eID.FighterPenguin);
			PCtypeToFighterSNSCharaType = snsTypes;
			snsTypes = new Dictionary<PLAYER_CHARACTER, SNSSimulator.eID>();
			snsTypes.Add(PLAYER_CHARACTER.Cat01, SNSSimulator.eID.SupporterJK);
			snsTypes.Add(PLAYER_CHARACTER.Fox01, SNSSimulator.eID.SupporterMIKO);
			snsTypes.Add(PLAYER_CHARACTER.Cow01, SNSSimulator.eID.SupporterCHEF);
			snsTypes.Add(PLAYER_CHARACTER.Penguin01, SNSSimulator.eID.SupporterINUIT);
			PCtypeToSupporterSNSCharaType = snsTypes;
			Dictionary<PLAYER_CHARACTER, float> shadowScales = new Dictionary<PLAYER_CHARACTER, float>();
			shadowScales.Add(PLAYER_CHARACTER.Cat01, 1f);
			shadowScales.Add(PLAYER_CHARACTER.Fox01, 1f);
			shadowScales.Add(PLAYER_CHARACTER.Cow01, 1.5f);
			shadowScales.Add(PLAYER_CHARACTER.Penguin01, 1f);
			PCtypeToShadowScaleDiameter = shadowScales;
			Dictionary<PLAYER_CHARACTER, int> sweatTypes = new Dictionary<PLAYER_CHARACTER, int>();
			sweatTypes.Add(PLAYER_CHARACTER.Cat01, 0);
			sweatTypes.Add(PLAYER_CHARACTER.Fox01, 0);
			sweatTypes.Add(PLAYER_CHARACTER.Cow01, 1);
			sweatTypes.Add(PLAYER_CHARACTER.Penguin01, 0);
			PCtypeToSweatType = sweatTypes;
		}

		public static string GetFighterSpriteSetFullPath()
		{
			string spriteSet = string.Empty;
			PLAYER_CHARACTER currentPlayerCharacter = PlayerDataManager.GetCurrentPlayerCharacter();
			if (PCtypeToFighterSpriteSet.ContainsKey(currentPlayerCharacter))
			{
				spriteSet = PCtypeToFighterSpriteSet[currentPlayerCharacter];
			}
			// The set name is appended to a fixed prefix, so Fox01 gives
			// "Prefabs/BoxGame/SpriteSet/EnemyFox01SpriteSet"; with no entry the result is the
			// bare prefix ending in a slash, not an empty string.
			return "Prefabs/BoxGame/SpriteSet/" + spriteSet;
		}

		public static string SuppoterSpriteSetFullPath()
		{
			string spriteSet = string.Empty;
			PLAYER_CHARACTER currentPlayerCharacter = PlayerDataManager.GetCurrentPlayerCharacter();
			if (PCtypeToSupporterSpriteSet.ContainsKey(currentPlayerCharacter))
			{
				spriteSet = PCtypeToSupporterSpriteSet[currentPlayerCharacter];
			}
			// Same fallback as the fighter path; Cat01 yields
			// "Prefabs/BoxGame/SpriteSet/PSupporter01SpriteSet".
			return "Prefabs/BoxGame/SpriteSet/" + spriteSet;
		}

		public static SNSSimulator.eID GetFighterSNSCharaType()
		{
			PLAYER_CHARACTER currentPlayerCharacter = PlayerDataManager.GetCurrentPlayerCharacter();
			if (PCtypeToFighterSNSCharaType.ContainsKey(currentPlayerCharacter))
			{
				return PCtypeToFighterSNSCharaType[currentPlayerCharacter];
			}
			// Falls back to Cat01's fighter value, so a missing entry behaves like Cat01 rather
			// than failing.
			return SNSSimulator.eID.FighterCat;
		}

		public static SNSSimulator.eID GetSupporterSNSCharaType()
		{
			PLAYER_CHARACTER currentPlayerCharacter = PlayerDataManager.GetCurrentPlayerCharacter();
			if (PCtypeToSupporterSNSCharaType.ContainsKey(currentPlayerCharacter))
			{
				return PCtypeToSupporterSNSCharaType[currentPlayerCharacter];
			}
			// Likewise falls back to Cat01's supporter value, SupporterJK.
			return SNSSimulator.eID.SupporterJK;
		}
	}
}
