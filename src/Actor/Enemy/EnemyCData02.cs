/*
 * Fills the inherited Txt_ dialogue fields for another enemy in Awake, covering actions 02, 04 and
 * 05 but not 03. The fields are NonSerialized, so these runtime assignments are where the text
 * comes from. Awake runs before any Start in the scene, so the text is already set by the time
 * code in Start could read it.
 */
using UnityEngine;

namespace Actor.Enemy
{
    public class EnemyCData02 : EnemyCDataBase
    {
        // Use this for initialization
        void Awake()
        {
			base.Txt_OpeningEnter		  = ("");
            base.Txt_NeutralFromDown      = ("");
            base.Txt_NeutralNormal_1_FromOpening      = "相手してやるッキ！";
            base.Txt_NeutralNormal_1      = ("");
            base.Txt_NeutralNormal_2      = "絶対に許さないッキ！！";
            base.Txt_NeutralRivalStun     = "防戦一方じゃ勝てないッキ？";
            base.Txt_NeutralNormal_1_Aori = "";
            base.Txt_NeutralNormal_2_Aori = "ンキキキキッ！";
            base.Txt_NeutralRivalStunAori = "いつまで耐えられるッキ！？";
            base.Txt_ActionAction_02_Pre  = ("キキ…");
            base.Txt_ActionAction_02_Do   = ("");
            base.Txt_ActionAction_02_Post = ("");
			base.Txt_ActionAction_04_Pre  = ("秘技！三角飛び！");
			base.Txt_ActionAction_04_Do   = ("ウキキエエェ～～～ッ！");
			base.Txt_ActionAction_04_Post = ("");
			base.Txt_ActionAction_05_Pre  = ("上空からーッ！");
			base.Txt_ActionAction_05_Do   = ("ウッキョオオオォーウ！！");
			// Among this enemy's actions, only action 05 has a non-empty Post line.
			base.Txt_ActionAction_05_Post = ("快感！");
			base.Txt_StunEnter            = "キィッ！？";
            base.Txt_DamageEnter          = "";
            base.Txt_DamageEnterLast      = "";
            base.Txt_DownEnter            = "ギギギ…";
            base.Txt_KOEnter              = "露と消えるキ…";
            base.Txt_WinEnter             = "イヤッキャキャキャキャ！";
			base.Txt_GlobalDoGuard		  = "";
		}
    }
}
