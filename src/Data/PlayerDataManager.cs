/*
 * Tracks which playable character is current and answers ownership questions by reading each
 * character's PlayerData instance. The static _CurrentCharacter is shared process-wide and is read
 * by other lookups, such as the sprite and type tables in PlayerVariousCData. Cat01 counts as
 * owned without any stock check, while another character counts as owned when its
 * PlayableCharacter item stock is above zero.
 */
namespace Data
{
	public class PlayerDataManager
	{
		private static PLAYER_CHARACTER _CurrentCharacter = PLAYER_CHARACTER.Cat01;

		public static PlayerData GetDataInstance(PLAYER_CHARACTER character = PLAYER_CHARACTER.NONE)
		{
			PlayerData playerData = null;
			// NONE is the default argument, so a call with no argument returns the current
			// character's data.
			if (character == PLAYER_CHARACTER.NONE)
			{
				character = _CurrentCharacter;
			}
			// Characters outside the four listed cases leave playerData null, so callers get null
			// rather than an exception.
			switch (character)
			{
				case PLAYER_CHARACTER.Cat01:
				case PLAYER_CHARACTER.Fox01:
				case PLAYER_CHARACTER.Cow01:
				case PLAYER_CHARACTER.Penguin01:
				{
					playerData = PlayerData.GetInstance(character);
					break;
				}
			}
			return playerData;
		}

		public static PLAYER_CHARACTER GetCurrentPlayerCharacter()
		{
			return PlayerDataManager._CurrentCharacter;
		}

		public static bool IsHaveCharacter(PLAYER_CHARACTER character)
		{
			if (character == PLAYER_CHARACTER.Cat01)
			{
				return true;
			}
			if (PlayerData.GetInstance(character).GetItemStock(ITEM_TYPE.PlayableCharacter) > 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Loops over enum values 0 to NUM - 1, the four characters.
		/// </summary>
		public static bool IsHaveAnotherCharacter()
		{
			int ownedNum = 0;
			for (int i = 0; i < (int)PLAYER_CHARACTER.NUM; i++)
			{
				PLAYER_CHARACTER character = (PLAYER_CHARACTER)i;
				if (character != PLAYER_CHARACTER.Cat01)
				{
					ownedNum += PlayerData.GetInstance(character).GetItemStock(ITEM_TYPE.PlayableCharacter);
				}
			}
			if (ownedNum != 0)
			{
				return true;
			}
			return false;
		}

		public static bool IsHaveFreeGetCharacter()
		{
			// Returns true only while the player owns no character besides Cat01 and Cat01 has
			// cleared the MIDDLE course at least once; owning any other character closes this
			// path.
			if (IsHaveAnotherCharacter())
			{
				return false;
			}
			if (PlayerData.GetInstance(PLAYER_CHARACTER.Cat01).CourseClearNum[(int)COURSE_TYPE.MIDDLE] > 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Rejects NONE, NUM and anything beyond them, so the current character is always a
		/// real one.
		/// </summary>
		public static bool ChangePlayerCharater(PLAYER_CHARACTER character)
		{
			if (character <= PLAYER_CHARACTER.NONE || character >= PLAYER_CHARACTER.NUM)
			{
				return false;
			}
			_CurrentCharacter = character;
			return true;
		}

		public static void UpdateLoad()
		{
			PlayerData.GetInstance(PLAYER_CHARACTER.Cat01).UpdateLoad();
			PlayerData.GetInstance(PLAYER_CHARACTER.Fox01).UpdateLoad();
			PlayerData.GetInstance(PLAYER_CHARACTER.Cow01).UpdateLoad();
			PlayerData.GetInstance(PLAYER_CHARACTER.Penguin01).UpdateLoad();
		}

		public static void UpdateSave()
		{
			PlayerData.GetInstance(PLAYER_CHARACTER.Cat01).UpdateSave();
			PlayerData.GetInstance(PLAYER_CHARACTER.Fox01).UpdateSave();
			PlayerData.GetInstance(PLAYER_CHARACTER.Cow01).UpdateSave();
			PlayerData.GetInstance(PLAYER_CHARACTER.Penguin01).UpdateSave();
		}
	}
}
