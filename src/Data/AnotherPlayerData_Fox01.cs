using System.Collections.Generic;
using Messages;

using SkillTable = System.Collections.Generic.Dictionary<Data.SKILL_TYPE, Messages.Message_Attack.AtkType>;

namespace Data
{
	/// <summary>
	/// Fixed ally parameters used when Fox01 fights as the ally; the skills must have rows in
	/// SkillData.skill.
	/// </summary>
	public class AnotherPlayerData_Fox01
	{
		/// <summary>
		/// 味方攻撃力
		/// </summary>
		public const int BasicParamPOW = 0;
		/// <summary>
		/// 味方体力
		/// </summary>
		public const int BasicParamVIT = 1;
		/// <summary>
		/// 味方素早さ
		/// </summary>
		public const int BasicParamSPR = 0;
		/// <summary>
		/// 味方会心値
		/// </summary>
		public const int BasicParamKAI = 0;
		/// <summary>
		/// 味方通常技
		/// </summary>
		public const SKILL_TYPE AttackSkill = SKILL_TYPE.AN00_FOX_COMBO;
		/// <summary>
		/// 味方必殺技
		/// </summary>
		public const SKILL_TYPE SpecialSkill = SKILL_TYPE.AS00_FOX_KASANE;
	}
}
