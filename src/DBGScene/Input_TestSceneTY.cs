/*
 * Debug scene controller that drives screen effects, alert windows, share links and fake race
 * results from a grid of on-screen buttons. Update handles the Escape exit and a gauge counter.
 * OnGUI draws the buttons, and each one looks up scene objects by name and calls into them. The
 * result buttons go through SetGameResult, which refills the entry list in the shared AthleteList
 * and RankData singletons and writes race records before the Result scene is loaded. Two static
 * counters, one for cut-in sprites and one for the evaluation test table, advance on each press
 * and are kept across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DBGScene
{
	public class Input_TestSceneTY : MonoBehaviour {

		/// <summary>
		/// Cached lookup of the object named RankGuage. It stays null until that object is found,
		/// so Update keeps retrying the search.
		/// </summary>
		private GameObject RankGuageObj = null;
		/// <summary>
		/// Direction of the gauge sweep: true counts GuagePoint up toward 1000, false counts it
		/// down toward 0.
		/// </summary>
		private bool isGuageUp = true;
		private int GuagePoint = 0;
		private const float GuageAlphaMax = 1.0f; 
		private const float GuageAlphaMin = 0.001f; 

		public void Awake()
		{
		}
		// Update is called once per frame
		public void Update () 
		{
			// GetKey is true on every frame the key is held, so the load is requested on each of
			// those frames, not only once.
			if (Input.GetKey(KeyCode.Escape)) 
			{
				SceneManager.LoadScene("DebugTop");
			}

			// GameObject.Find returns only active objects, so the search repeats every frame until
			// an active RankGuage exists.
			if (RankGuageObj == null)
			{
				RankGuageObj = GameObject.Find ("RankGuage");	
			}

			if (RankGuageObj != null)
			{
				// Ping-pong counter: from 0 it climbs one step per frame until it reaches 1000 and
				// flips, then falls until it reaches 0 and flips again, giving a 2000-frame cycle
				// while the gauge object is present.
				if (isGuageUp == true)
				{
					GuagePoint++;
					if (GuagePoint >= 1000)
					{
						isGuageUp = false;
					}
				}
				else
				{
					GuagePoint--;
					if (GuagePoint <= 0)
					{
						isGuageUp = true;
					}
				}
			}
		}

		/// <summary>
		/// Sprite index for the generic CUTIN button. Because it is static, it keeps growing across
		/// presses and scene loads and is never reset here.
		/// </summary>
		private static int bossBG_Count = 0;

		public void OnGUI()
		{
			// Buttons sit on a grid of sixteenths of the screen, computed with integer math. At
			// 1280x720, column 2/16 starts at x 160, a 6/16 width is 480, and row 11/16 starts at
			// y 495.
			int ScreenWidth = Screen.width;
			int ScreenHeight = Screen.height;

            if (GUI.Button(new Rect(ScreenWidth*2/16, ScreenHeight*11/16, ScreenWidth*6/16, ScreenHeight *1/16),"Stop Fade"))
			{	
				// The three fade buttons each need an active object named Red_Fade that carries a
				// ScreenFadeEffector; it is looked up again on every press.
				GameObject.Find("Red_Fade").GetComponent<Draw.ScreenFadeEffector>().StopFadeLoop();
			}

            if (GUI.Button(new Rect(ScreenWidth*8/16, ScreenHeight*11/16, ScreenWidth*6/16, ScreenHeight *1/16),"FadeOut"))
			{
				GameObject.Find("Red_Fade").GetComponent<Draw.ScreenFadeEffector>().OnFadeOut();
			}

            if (GUI.Button(new Rect(ScreenWidth*2/16, ScreenHeight*12/16, ScreenWidth*6/16, ScreenHeight *1/16),"FadeIn"))
			{
				GameObject.Find("Red_Fade").GetComponent<Draw.ScreenFadeEffector>().OnFadeIn();
			}

            if (GUI.Button(new Rect(ScreenWidth*8/16, ScreenHeight*12/16, ScreenWidth*6/16, ScreenHeight *1/16),"評価確認"))
			{
				// With AssessmentCheck true, the three place arguments are ignored and the player
				// time comes from the next entry of the test table instead.
				SetGameResult(0, 0, 0, true);
				SceneManager.LoadScene("Result");
			}			

			//CUTIN 

            if (GUI.Button(new Rect(ScreenWidth*0/16, ScreenHeight*13/16, ScreenWidth*2/16, ScreenHeight *1/16),"CUTIN"))
			{
				// Every cut-in button follows the same sequence: find BossCutIn, set the sprite on
				// its CutIn_Enemy child, then play the Animation on BossCutIn itself. This button
				// uses the running counter; the next seven use fixed indices 1 to 7.
				var CutInObj = GameObject.Find("BossCutIn");	
				var CutInOrigin = CutInObj.transform.Find("CutIn_Enemy").gameObject;
				var sc = CutInOrigin.GetComponent<Draw.SpriteChanger>();
				sc.ChangeSprite(bossBG_Count);
				CutInObj.GetComponent<Animation>().Play();
				bossBG_Count++;
			}

            if (GUI.Button(new Rect(ScreenWidth*2/16, ScreenHeight*13/16, ScreenWidth*2/16, ScreenHeight *1/16),"ｱｼﾞｱ"))
			{
				var CutInObj = GameObject.Find("BossCutIn");	
				var CutInOrigin = CutInObj.transform.Find("CutIn_Enemy").gameObject;
				var sc = CutInOrigin.GetComponent<Draw.SpriteChanger>();
				sc.ChangeSprite(1);
				CutInObj.GetComponent<Animation>().Play();
			}
            if (GUI.Button(new Rect(ScreenWidth*4/16, ScreenHeight*13/16, ScreenWidth*2/16, ScreenHeight *1/16),"ﾖｰﾛｯﾊﾟ"))
			{
				var CutInObj = GameObject.Find("BossCutIn");	
				var CutInOrigin = CutInObj.transform.Find("CutIn_Enemy").gameObject;
				var sc = CutInOrigin.GetComponent<Draw.SpriteChanger>();
				sc.ChangeSprite(2);
				CutInObj.GetComponent<Animation>().Play();
			}
            if (GUI.Button(new Rect(ScreenWidth*6/16, ScreenHeight*13/16, ScreenWidth*2/16, ScreenHeight *1/16),"ｱﾌﾘｶ"))
			{
				var CutInObj = GameObject.Find("BossCutIn");	
				var CutInOrigin = CutInObj.transform.Find("CutIn_Enemy").gameObject;
				var sc = CutInOrigin.GetComponent<Draw.SpriteChanger>();
				sc.ChangeSprite(3);
				CutInObj.GetComponent<Animation>().Play();
			}
            if (GUI.Button(new Rect(ScreenWidth*8/16, ScreenHeight*13/16, ScreenWidth*2/16, ScreenHeight *1/16),"W16"))
			{
				var CutInObj = GameObject.Find("BossCutIn");	
				var CutInOrigin = CutInObj.transform.Find("CutIn_Enemy").gameObject;
				var sc = CutInOrigin.GetComponent<Draw.SpriteChanger>();
				sc.ChangeSprite(4);
				CutInObj.GetComponent<Animation>().Play();
			}
            if (GUI.Button(new Rect(ScreenWidth*10/16, ScreenHeight*13/16, ScreenWidth*2/16, ScreenHeight *1/16),"W8"))
			{
				var CutInObj = GameObject.Find("BossCutIn");	
				var CutInOrigin = CutInObj.transform.Find("CutIn_Enemy").gameObject;
				var sc = CutInOrigin.GetComponent<Draw.SpriteChanger>();
				sc.ChangeSprite(5);
				CutInObj.GetComponent<Animation>().Play();
			}
            if (GUI.Button(new Rect(ScreenWidth*12/16, ScreenHeight*13/16, ScreenWidth*2/16, ScreenHeight *1/16),"W4"))
			{
				var CutInObj = GameObject.Find("BossCutIn");	
				var CutInOrigin = CutInObj.transform.Find("CutIn_Enemy").gameObject;
				var sc = CutInOrigin.GetComponent<Draw.SpriteChanger>();
				sc.ChangeSprite(6);
				CutInObj.GetComponent<Animation>().Play();
			}
            if (GUI.Button(new Rect(ScreenWidth*14/16, ScreenHeight*13/16, ScreenWidth*2/16, ScreenHeight *1/16),"W2"))
			{
				var CutInObj = GameObject.Find("BossCutIn");	
				var CutInOrigin = CutInObj.transform.Find("CutIn_Enemy").gameObject;
				var sc = CutInOrigin.GetComponent<Draw.SpriteChanger>();
				sc.ChangeSprite(7);
				CutInObj.GetComponent<Animation>().Play();
			}

            if (GUI.Button(new Rect(ScreenWidth*0/16, ScreenHeight*14/16, ScreenWidth*2/16, ScreenHeight *1/16),"予敗"))
			{
				// This button only writes the records and stays in this scene, while the other
				// result buttons also load Result.
				SetGameResult(8, 0, 0);
			}
            if (GUI.Button(new Rect(ScreenWidth*2/16, ScreenHeight*14/16, ScreenWidth*2/16, ScreenHeight *1/16),"準敗"))
			{
				// (1, 8, 0) records the qualifying race at 60000 and the semifinal at 480000, and
				// skips the final.
				SetGameResult(1, 8, 0);
				SceneManager.LoadScene("Result");
			}
            if (GUI.Button(new Rect(ScreenWidth*4/16, ScreenHeight*14/16, ScreenWidth*2/16, ScreenHeight *1/16),"予失"))
			{
				// A negative place marks the player as flying instead of setting a time. The zero
				// semifinal and final places skip those races.
				SetGameResult(-1, 0, 0);
				SceneManager.LoadScene("Result");
			}

            if (GUI.Button(new Rect(ScreenWidth*6/16, ScreenHeight*14/16, ScreenWidth*2/16, ScreenHeight *1/16),"準失"))
			{
				SetGameResult(1, -1, 0);
				SceneManager.LoadScene("Result");
			}


            if (GUI.Button(new Rect(ScreenWidth*8/16, ScreenHeight*14/16, ScreenWidth*2/16, ScreenHeight *1/16),"決１"))
			{
				// All three places are nonzero, so qualifying, semifinal and final are all
				// recorded; the final time is 1, 2, 3 or 4 times 60000 across these four buttons.
				SetGameResult(1, 1, 1);
				SceneManager.LoadScene("Result");
			}
            if (GUI.Button(new Rect(ScreenWidth*10/16, ScreenHeight*14/16, ScreenWidth*2/16, ScreenHeight *1/16),"決２"))
			{
				SetGameResult(1, 1, 2);
				SceneManager.LoadScene("Result");
			}
            if (GUI.Button(new Rect(ScreenWidth*12/16, ScreenHeight*14/16, ScreenWidth*2/16, ScreenHeight *1/16),"決３"))
			{
				SetGameResult(1, 1, 3);
				SceneManager.LoadScene("Result");
			}
            if (GUI.Button(new Rect(ScreenWidth*14/16, ScreenHeight*14/16, ScreenWidth*2/16, ScreenHeight *1/16),"決４"))
			{
				SetGameResult(1, 1, 4);
				SceneManager.LoadScene("Result");
			}


            if (GUI.Button(new Rect(ScreenWidth*0/16, ScreenHeight*15/16, ScreenWidth*2/16, ScreenHeight *1/16),"LINE"))
			{
				// LINEにメッセージを渡す
				string lineStr = "テストメッセージ… http://bit.ly/WgNfU6";
				// The message is URL-escaped, appended to a web share URL and handed to
				// Application.OpenURL.
				string lineURL = "http://line.me/R/msg/text/?" + WWW.EscapeURL(lineStr);
				Application.OpenURL(lineURL);
			}

            if (GUI.Button(new Rect(ScreenWidth*2/16, ScreenHeight*15/16, ScreenWidth*2/16, ScreenHeight *1/16),"LINE2"))
			{
				// LINEにメッセージを渡す
				string lineStr = "テストメッセージ… http://bit.ly/WgNfU6";
				// Same escaped message, but sent through an app scheme URL instead of the web
				// form.
				string lineURL = "line://msg/text/" + WWW.EscapeURL(lineStr);
				Application.OpenURL(lineURL);
			}

            if (GUI.Button(new Rect(ScreenWidth*4/16, ScreenHeight*15/16, ScreenWidth*2/16, ScreenHeight *1/16),"t B"))
			{
				// Twitterにメッセージを渡す
				string tweetStr = "テストメッセージ…+#test+http://bit.ly/WgNfU6";
				// EscapeURL also encodes the + signs inside the message, so they arrive as literal
				// characters rather than as spaces.
				string tweetURL = "https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(tweetStr);
				Application.OpenURL(tweetURL);
			}
			
            if (GUI.Button(new Rect(ScreenWidth*6/16, ScreenHeight*15/16, ScreenWidth*2/16, ScreenHeight *1/16),"DelAlert"))
			{
				// The object returned by GetInstance is asked for its AlertDisplayManager
				// component, and AlertDisplayCB3 is passed to Undisplay as its callback.
				var AlertDisplay = Overlay.AlertDisplayManager.GetInstance().GetComponent<Overlay.AlertDisplayManager>();
				AlertDisplay.Undisplay(AlertDisplayCB3);
			}

            if (GUI.Button(new Rect(ScreenWidth*8/16, ScreenHeight*15/16, ScreenWidth*2/16, ScreenHeight *1/16),"DelWin"))
			{
				var AlertDisplay = Overlay.AlertDisplayManager.GetInstance().GetComponent<Overlay.AlertDisplayManager>();
				// Each window type gets one callback per button it has, with null in the unused
				// slots; BGOnly takes empty text and no callbacks.
				AlertDisplay.Display(Overlay.AlertDisplayManager.WindowsType.BGOnly, "", null, null);
			}
			
            if (GUI.Button(new Rect(ScreenWidth*10/16, ScreenHeight*15/16, ScreenWidth*2/16, ScreenHeight *1/16),"Win0"))
			{
				var text = "１２３４５６７８９０";
				var AlertDisplay = Overlay.AlertDisplayManager.GetInstance().GetComponent<Overlay.AlertDisplayManager>();
				AlertDisplay.Display(Overlay.AlertDisplayManager.WindowsType.NoButton, text, null, null);
			}

            if (GUI.Button(new Rect(ScreenWidth*12/16, ScreenHeight*15/16, ScreenWidth*2/16, ScreenHeight *1/16),"Win1"))
			{
				var text = "１２３４５６７８９０１２３４５６７８９０";
				var AlertDisplay = Overlay.AlertDisplayManager.GetInstance().GetComponent<Overlay.AlertDisplayManager>();
				AlertDisplay.Display(Overlay.AlertDisplayManager.WindowsType.OneButton, text, AlertDisplayCB1, null);
			}

            if (GUI.Button(new Rect(ScreenWidth*14/16, ScreenHeight*15/16, ScreenWidth*2/16, ScreenHeight *1/16),"Win2"))
			{
				// The three test texts are 10, 20 and 50 full-width digits long.
				var text = "１２３４５６７８９０１２３４５６７８９０１２３４５６７８９０１２３４５６７８９０１２３４５６７８９０";
				var AlertDisplay = Overlay.AlertDisplayManager.GetInstance().GetComponent<Overlay.AlertDisplayManager>();
				AlertDisplay.Display(Overlay.AlertDisplayManager.WindowsType.TwoButton, text, AlertDisplayCB2a, AlertDisplayCB2b);
			}
		}

		/// <summary>
		/// The callbacks only log, so the console shows which slot the window invoked.
		/// </summary>
		public void AlertDisplayCB1()
		{
			Debug.Log("AlertDisplayCB 1");
		}

		public void AlertDisplayCB2a()
		{
			Debug.Log("AlertDisplayCB 2a");
		}

		public void AlertDisplayCB2b()
		{
			Debug.Log("AlertDisplayCB 2b");
		}

		public void AlertDisplayCB3()
		{
			Debug.Log("AlertDisplayCB 3");
		}

        /// <summary>
        /// Index into KEKKA_TEST_DATA for the evaluation path. Because it is static, each press
        /// uses the next entry.
        /// </summary>
        private static int checkcount = 0;

		/// <summary>
		/// Player records go in slot 0 and CPU records in slots 1 to 7. A place of 0 gives a
		/// qualifying time of 0 but skips the semifinal or final; a place below 0 marks the player
		/// flying; any other value becomes place*60000.
		/// </summary>
		private void SetGameResult(int _1st, int _2nd, int _3rd, bool AssessmentCheck = false)
		{
			//デバッグメニューホープモードから呼び出された時ﾜｰﾙﾄﾞ扱いで処理
			Data.RankData.GetInstance().gameMode = Data.eGameMode.World;

			Data.AthleteList athlist = Data.AthleteList.GetInstance();
			athlist.EntryReset(true);

			// ランク情報からボスを求める
			Data.eAthlete boss = Data.AthleteList.GetEntryBoss(Data.RankData.GetInstance().convention);
			// ランク情報からモブ名を求める
			Data.eAthlete mob = Data.AthleteList.GetEntryMob(Data.RankData.GetInstance().convention);
			// ランク情報からリベンジャーを求める
			var entryRevenger = Data.AthleteList.GetEntryRevenger(Data.RankData.GetInstance().convention);

			// The player times used on the evaluation path, 29 values, taken one per press in
			// checkcount order.
			float[] KEKKA_TEST_DATA = { 0.0f, 0.999f, 1.0f, 59.999f , 60.0f, 3599.999f, 3600.0f, 0.033f, 0.1f, 0.2f, 0.25f, 0.3f, 0.35f, 0.4f, 0.45f, 0.5f, 0.55f, 0.6f, 0.65f, 0.7f, 0.75f, 0.8f, 0.85f, 0.9f, 0.95f, 30.0f, 60.0f, 120.0f , 121.0f };

			//エントリー
			int count = 0;
			// Slots fill in a fixed order: the player at 0, the boss at 1 only in a boss battle,
			// then revengers until ENTRY_MAX, then mob copies in every remaining slot. For
			// example, with a boss and two revengers, slots 0 to 3 are taken and the mob starts at
			// 4.
			athlist.Entry(Data.eAthlete.Player, count);
			string debugMsg = "EntryNo: " + count + "氏名: " + athlist.charaProvider.GetName(count) + " 顔IDX:" + athlist.charaProvider.GetFaceIdx(count).ToString();
			Debug.Log(debugMsg);
			count++;
			if (Data.RankData.GetInstance().IsBossBattle())
			{
				athlist.Entry(boss, count);
				debugMsg = "EntryNo: " + count + "氏名: " + athlist.charaProvider.GetName(count) + " 顔IDX:" + athlist.charaProvider.GetFaceIdx(count).ToString();
				Debug.Log(debugMsg);
				count++;
			}

			for (int cnt = 0; cnt < entryRevenger.Count; ++cnt)
			{
				// Stops adding revengers once all slots are taken, so any extra revengers are
				// dropped.
				if (count >= Data.AthleteList.ENTRY_MAX)
				{
					break;
				}
				athlist.Entry(entryRevenger[cnt], count);
				debugMsg = "EntryNo: " + count + "氏名: " + athlist.charaProvider.GetName(count) + " 顔IDX:" + athlist.charaProvider.GetFaceIdx(count).ToString();
				Debug.Log(debugMsg);
				count++;
			}

			// count continues from where the earlier steps stopped, so this loop fills only the
			// slots that are left.
			for (; count < Data.AthleteList.ENTRY_MAX; count++)
			{
				athlist.Entry(mob, count);
				debugMsg = "EntryNo: " + count + "氏名: " + athlist.charaProvider.GetName(count) + " 顔IDX:" + athlist.charaProvider.GetFaceIdx(count).ToString();
				Debug.Log(debugMsg);
			}

			//指定した順位になるようタイム設定する
			Data.PastTime[] past = new Data.PastTime[Data.AthleteList.ENTRY_MAX];
			// past[0] to past[7] are indexed directly below, so ENTRY_MAX must be at least 8.
			for (int cnt = 0; cnt < Data.AthleteList.ENTRY_MAX; ++cnt)
			{
				past[cnt] = new Data.PastTime(); 
			}

            if (AssessmentCheck)
            {
				//評価確認ｺｰﾄﾞ
				//プレイヤー
				past[0].floatTime = KEKKA_TEST_DATA[checkcount];
				past[0].flying = false;

				//CPU
				past[1].intTime = 80030;
				past[2].intTime = 140030;
				past[3].intTime = 200030;
				past[4].intTime = 260030;
				past[5].intTime = 320030;
				past[6].intTime = 380030;
				past[7].intTime = 440030;

				//全種目登録
				athlist.SetNowRace(Data.eRace.Primary);
				athlist.SetRecord(past[0], 0, Data.eRace.Primary);
				athlist.SetRecord(past[1], 1, Data.eRace.Primary);
				athlist.SetRecord(past[2], 2, Data.eRace.Primary);
				athlist.SetRecord(past[3], 3, Data.eRace.Primary);
				athlist.SetRecord(past[4], 4, Data.eRace.Primary);
				athlist.SetRecord(past[5], 5, Data.eRace.Primary);
				athlist.SetRecord(past[6], 6, Data.eRace.Primary);
				athlist.SetRecord(past[7], 7, Data.eRace.Primary, true);

				athlist.SetNowRace(Data.eRace.SemiFinal);
				athlist.SetRecord(past[0], 0, Data.eRace.SemiFinal);
				athlist.SetRecord(past[1], 1, Data.eRace.SemiFinal);
				athlist.SetRecord(past[2], 2, Data.eRace.SemiFinal);
				athlist.SetRecord(past[3], 3, Data.eRace.SemiFinal);
				athlist.SetRecord(past[4], 4, Data.eRace.SemiFinal);
				athlist.SetRecord(past[5], 5, Data.eRace.SemiFinal);
				athlist.SetRecord(past[6], 6, Data.eRace.SemiFinal);
				athlist.SetRecord(past[7], 7, Data.eRace.SemiFinal, true);

				athlist.SetNowRace(Data.eRace.Final);
				athlist.SetRecord(past[0], 0, Data.eRace.Final);
				athlist.SetRecord(past[1], 1, Data.eRace.Final);
				athlist.SetRecord(past[2], 2, Data.eRace.Final);
				athlist.SetRecord(past[3], 3, Data.eRace.Final);
				athlist.SetRecord(past[4], 4, Data.eRace.Final);
				athlist.SetRecord(past[5], 5, Data.eRace.Final);
				athlist.SetRecord(past[6], 6, Data.eRace.Final);
				athlist.SetRecord(past[7], 7, Data.eRace.Final, true);

				// Advances checkcount and wraps it: after index 28, the last of the 29 entries, it
				// returns to 0.
				if(checkcount + 1 < KEKKA_TEST_DATA.Length)
				{
					checkcount++;
				}
				else
				{
					checkcount = 0;
				}
			}
			else
			{
				//予選
				if(_1st < 0)
				{
					past[0].flying = true;
				}
				else
				{
					// For example, _1st 1 gives 60000, below every CPU time, and _1st 8 gives
					// 480000, above every CPU time.
					past[0].intTime = _1st * 60000;
				}
				past[1].intTime = 80030;
				past[2].intTime = 140030;
				past[3].intTime = 200030;
				past[4].intTime = 260030;
				past[5].intTime = 320030;
				past[6].intTime = 380030;
				past[7].intTime = 440030;

				athlist.SetNowRace(Data.eRace.Primary);
				athlist.SetRecord(past[0], 0, Data.eRace.Primary);
				athlist.SetRecord(past[1], 1, Data.eRace.Primary);
				athlist.SetRecord(past[2], 2, Data.eRace.Primary);
				athlist.SetRecord(past[3], 3, Data.eRace.Primary);
				athlist.SetRecord(past[4], 4, Data.eRace.Primary);
				athlist.SetRecord(past[5], 5, Data.eRace.Primary);
				athlist.SetRecord(past[6], 6, Data.eRace.Primary);
				athlist.SetRecord(past[7], 7, Data.eRace.Primary, true);

				//準決勝
				if(_2nd < 0)
				{
					past[0].flying = true;
				}
				else
				{
					past[0].intTime = _2nd * 60000;
				}
				past[1].intTime = 80030;
				past[2].intTime = 140030;
				past[3].intTime = 200030;
				past[4].intTime = 260030;
				past[5].intTime = 320030;
				past[6].intTime = 380030;
				past[7].intTime = 440030;

				// A zero place skips the semifinal records entirely, even though past[0] was
				// already updated above.
				if(_2nd != 0)
				{
					athlist.SetNowRace(Data.eRace.SemiFinal);
					athlist.SetRecord(past[0], 0, Data.eRace.SemiFinal);
					athlist.SetRecord(past[1], 1, Data.eRace.SemiFinal);
					athlist.SetRecord(past[2], 2, Data.eRace.SemiFinal);
					athlist.SetRecord(past[3], 3, Data.eRace.SemiFinal);
					athlist.SetRecord(past[4], 4, Data.eRace.SemiFinal);
					athlist.SetRecord(past[5], 5, Data.eRace.SemiFinal);
					athlist.SetRecord(past[6], 6, Data.eRace.SemiFinal);
					athlist.SetRecord(past[7], 7, Data.eRace.SemiFinal, true);
				}

				//決勝
				if(_3rd < 0)
				{
					past[0].flying = true;
				}
				else
				{
					past[0].intTime = _3rd * 60000;
				}
				past[1].intTime = 80030;
				past[2].intTime = 140030;
				past[3].intTime = 200030;
				past[4].intTime = 260030;
				past[5].intTime = 320030;
				past[6].intTime = 380030;
				past[7].intTime = 440030;

				// Same gate for the final; the CPU times above are rewritten with the same values
				// before each race.
				if(_3rd != 0)
				{
					athlist.SetNowRace(Data.eRace.Final);
					athlist.SetRecord(past[0], 0, Data.eRace.Final);
					athlist.SetRecord(past[1], 1, Data.eRace.Final);
					athlist.SetRecord(past[2], 2, Data.eRace.Final);
					athlist.SetRecord(past[3], 3, Data.eRace.Final);
					athlist.SetRecord(past[4], 4, Data.eRace.Final);
					athlist.SetRecord(past[5], 5, Data.eRace.Final);
					athlist.SetRecord(past[6], 6, Data.eRace.Final);
					athlist.SetRecord(past[7], 7, Data.eRace.Final, true);
				}
			}
		}
	}
}
