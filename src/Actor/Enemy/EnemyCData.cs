/*
 * Supplies one enemy's dialogue by filling the inherited Txt_ fields when Unity calls Awake. Those
 * fields are NonSerialized, so the text comes from these assignments at runtime and not from saved
 * scene data. Any field not set here, such as the action 01 and 04 to 19 lines, keeps the base
 * default of an empty string.
 */
using UnityEngine;

namespace Actor.Enemy
{
    public class EnemyCData : EnemyCDataBase
    {
        // Use this for initialization
        void Awake()
        {
			// An empty string here means no line for that moment; ActorControlBase.LinePostTxt
			// returns without posting when given one.
			base.Txt_OpeningEnter		  = ("");
            base.Txt_NeutralFromDown      = ("やるもんだね…");
            base.Txt_NeutralNormal_1_FromOpening      = "ネコパン打ってきなよ！";
			base.Txt_NeutralNormal_1      = ("");
            base.Txt_NeutralNormal_2      = "本気…出すよ？";
            base.Txt_NeutralRivalStun     = "脇が甘いね！";
            base.Txt_NeutralNormal_1_Aori = "";
            base.Txt_NeutralNormal_2_Aori = "";
            base.Txt_NeutralRivalStunAori = "";
            base.Txt_ActionAction_02_Pre  = ("行くよ？");
            base.Txt_ActionAction_02_Do   = ("イヤーッ！");
            base.Txt_ActionAction_02_Post = ("");
            base.Txt_ActionAction_03_Pre  = ("しっかり避けなよ！？");
            base.Txt_ActionAction_03_Atk  = ("");
            base.Txt_ActionAction_03_FinishPre = ("こいつで仕舞うよ！");
            base.Txt_ActionAction_03_Finish = ("ハーッ！！");
            base.Txt_ActionAction_03_Post = ("");
			base.Txt_StunEnter            = "うっ…";
            base.Txt_DamageEnter          = "";
            base.Txt_DamageEnterLast      = "";
            base.Txt_DownEnter            = "効いたね…そのパンチ…";
            base.Txt_KOEnter              = "負けたね…";
            base.Txt_WinEnter             = "トレーニング足りてないね";
			base.Txt_GlobalDoGuard		  = "おっとと！";
        }
    }
}
