/*
 * Holds the shared declarations for the enemy's ACTION state: timers and combo counters, the
 * sub-state enum naming each step of the numbered actions, current, next and reserved sub-state
 * slots, and an attack-result enum. It has no behaviour of its own beyond reporting ACTION as its
 * state ID. The protected members are reachable from derived classes.
 */
using UnityEngine;
using FSM;
using Messages;

namespace Actor.Enemy
{
  public class StateACTION_Base : FSMState<EnemyControl, EnemyControl.States>
  {
    public override EnemyControl.States StateID { get { return EnemyControl.States.ACTION; } }

    /// <summary>
    /// These timers start at 0 only when the object is built. Nothing in this class resets them
    /// between entries.
    /// </summary>
    protected float stateTimer;
    protected float waitTimer;
    protected float stunTime;
    protected int comboHitNum;
    protected int comboCount;
    protected int NowActionID;

    protected enum SubStates
    {
      /// <summary>
      /// NONE is -1, so ACTION_01_PRE takes 0 and every later member counts up by one.
      /// ACTION_01_POST is 3 and ACTION_02_PRE is 4. The eight-step ACTION_03 group runs 8 to 15,
      /// so ACTION_04_PRE is 16. Inserting or reordering a member shifts every value after it.
      /// </summary>
      NONE = -1,
      ACTION_01_PRE = 0,
      ACTION_01_DO,
      ACTION_01_WAITEV,
      ACTION_01_POST,

      ACTION_02_PRE,
      ACTION_02_DO,
      ACTION_02_WAITEV,
      ACTION_02_POST,

      ACTION_03_PRE,
      /// <summary>
      /// ACTION_03 replaces the single DO step with combo-attack and combo-finish steps, each with
      /// its own PRE, plus a counter variant of the finish.
      /// </summary>
      ACTION_03_COMBO_ATK,
      ACTION_03_COMBO_ATK_PRE,
      ACTION_03_COMBO_FINISH,
      ACTION_03_COMBO_FINISH_COUNTER,
      ACTION_03_COMBO_FINISH_PRE,
      ACTION_03_WAITEV,
      ACTION_03_POST,

      ACTION_04_PRE,
      ACTION_04_DO,
      ACTION_04_WAITEV,
      ACTION_04_POST,

      ACTION_05_PRE,
      ACTION_05_DO,
      ACTION_05_WAITEV,
      ACTION_05_POST,

      ACTION_06_PRE,
      ACTION_06_DO,
      ACTION_06_WAITEV,
      ACTION_06_POST,

      ACTION_07_FXC_PRE,
      ACTION_07_FXC_DO,
      ACTION_07_FXC_WAITEV,
      ACTION_07_FXC_POST,

      ACTION_08_KSN_PRE,
      ACTION_08_KSN_DO,
      ACTION_08_KSN_WAITEV,
      ACTION_08_KSN_POST,

      ACTION_09_ZTK_PRE,
      ACTION_09_ZTK_DO,
      ACTION_09_ZTK_WAITEV,
      ACTION_09_ZTK_POST,

      ACTION_10_ZT2_PRE,
      ACTION_10_ZT2_DO,
      ACTION_10_ZT2_WAITEV,
      ACTION_10_ZT2_POST,

      ACTION_11_ASK_PRE,
      ACTION_11_ASK_DO,
      ACTION_11_ASK_WAITEV,
      ACTION_11_ASK_POST,

      ACTION_12_PRE,
      ACTION_12_DO,
      ACTION_12_WAITEV,
      ACTION_12_POST,

      ACTION_13_PRE,
      ACTION_13_DO,
      ACTION_13_WAITEV,
      ACTION_13_POST,

      ACTION_14_PRE,
      ACTION_14_DO,
      ACTION_14_WAITEV,
      ACTION_14_POST,
      
      ACTION_15_PRE,
      ACTION_15_DO,
      ACTION_15_WAITEV,
      ACTION_15_POST,
      
      ACTION_16_PRE,
      ACTION_16_DO,
      ACTION_16_WAITEV,
      ACTION_16_POST,
      
      ACTION_17_PRE,
      ACTION_17_DO,
      ACTION_17_WAITEV,
      ACTION_17_POST,

      ACTION_18_PRE,
      ACTION_18_DO,
      ACTION_18_WAITEV,
      ACTION_18_POST,

      ACTION_19_PRE,
      ACTION_19_DO,
      ACTION_19_WAITEV,
      ACTION_19_POST,

      ACTION_MISS,
      END_NEUTRAL,
      END,
      /// <summary>
      /// NUM sits after END, so its value equals the number of members counted from ACTION_01_PRE.
      /// </summary>
      NUM,
    }

    /// <summary>
    /// The current, next and reserved sub-state slots and the reserved skill type all start at
    /// NONE.
    /// </summary>
    protected StateACTION_Base.SubStates subStates = StateACTION_Base.SubStates.NONE;
    protected StateACTION_Base.SubStates next_subStates = StateACTION_Base.SubStates.NONE;
    protected StateACTION_Base.SubStates reserved_subStates = StateACTION_Base.SubStates.NONE;
    protected Data.ENEMYSKILL_TYPE reserved_AtkType = Data.ENEMYSKILL_TYPE.NONE;

    public enum AttackResult
    {
      /// <summary>
      /// HIT takes 0 after NONE, so NUM comes out as 4, the count of HIT, GUARD, MISS and END.
      /// </summary>
      NONE = -1,
      HIT,
      GUARD,
      MISS,
      END,
      NUM
    };
  }
}
