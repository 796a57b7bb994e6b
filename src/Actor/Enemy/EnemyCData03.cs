/*
 * Sets a third enemy's dialogue in Awake. It fills the action 07 and 08 Pre lines and leaves their
 * Do and Post lines, like every Txt_ field it does not assign, as empty strings.
 */
using UnityEngine;

namespace Actor.Enemy
{
    public class EnemyCData03 : EnemyCDataBase
    {
        // Use this for initialization
        void Awake()
        {
			base.Txt_OpeningEnter		  = ("");
            base.Txt_NeutralFromDown      = ("");
            base.Txt_NeutralNormal_1_FromOpening      = "キャン言わせたるで！";
            base.Txt_NeutralNormal_1      = ("");
            base.Txt_NeutralNormal_2      = "お前大概にせーよ！？";
            base.Txt_NeutralRivalStun     = "アラ何かバテてらっしゃる？";
            base.Txt_NeutralNormal_1_Aori = "";
            base.Txt_NeutralNormal_2_Aori = "";
            base.Txt_NeutralRivalStunAori = "";
			base.Txt_ActionAction_07_Pre  = ("覚悟はええか！？");
			base.Txt_ActionAction_07_Do   = ("");
			base.Txt_ActionAction_07_Post = ("");
			base.Txt_ActionAction_08_Pre  = ("行くでぇ～！ワシの奥義！");
			base.Txt_ActionAction_08_Do   = ("");
			base.Txt_ActionAction_08_Post = ("");
			base.Txt_StunEnter            = "何なん！？";
            base.Txt_DamageEnter          = "";
            base.Txt_DamageEnterLast      = "";
            base.Txt_DownEnter            = "痛ったいわあ…";
            base.Txt_KOEnter              = "ホンマ…ホンマすんません";
            base.Txt_WinEnter             = "ん～？もー終わりなん？";
			// This enemy has a guard line, as EnemyCData does; EnemyCData02 leaves it empty.
			base.Txt_GlobalDoGuard		  = "効かへん効かへん！";
		}
    }
}
