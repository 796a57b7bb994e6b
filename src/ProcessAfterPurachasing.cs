/*
 * Applies the in-game effect of a purchased product for PistonIAPManager.ProcessPurchase through a
 * singleton created on first use: a parameter reset, a stamina service, or one more stock of a
 * playable character.
 */
using UnityEngine;
using Data;
using BoxParamReset;

public class ProcessAfterPurachasing {
	private static ProcessAfterPurachasing INSTANCE;

	private ProcessAfterPurachasing(){
		Debug.Log ("new ProcessAfterPurchasing()");
	}

	//UpStamina,GetCharacterはスクリプトにこのクラスを置くとコンパイルが通らないため、分けておく。

	//このクラスのインスタンスを取得
	public static ProcessAfterPurachasing getInstance()
	{
		if (INSTANCE == null) {
			INSTANCE = new ProcessAfterPurachasing();
		}
		return INSTANCE;
	}


	public void ResetParam(){
		// The result of ApplyNewParam is only logged; a failure grants nothing else.
		if (PlayerDataManager.GetDataInstance (Data.PLAYER_CHARACTER.NONE).ApplyNewParam ()) {
			Debug.Log ("Succeed Apply new param.");
		} else {
			Debug.Log ("ApplyNewParam failed.");
		}
	}

	public void UpStamina(){
		// Tags the stamina service as coming from an in-app purchase.
		Data.StaminaData.GetInstance ().UpStaminaService (Data.StaminaData.SERVICE_TYPE.IAP);
	}

	public void GetCharacter(Data.PLAYER_CHARACTER character){

		//プレイアブルキャラの数を1増やす。
		PlayerData.GetInstance (character).MoveItemStockNum (ITEM_TYPE.PlayableCharacter, 1);
		// The added stock is saved only once save data has loaded; otherwise this method does not
		// save it.
		if (SaveLoadManager.GetInstance().IsLoaded()) {
			PlayerDataManager.GetDataInstance (PLAYER_CHARACTER.NONE).PlayerDataSave ();
		}
		GameObject gameConterller = GameObject.Find ("GameController");

		if (gameConterller != null && gameConterller.GetComponent<CharaSelectScene> () != null) {
			// Character select is refreshed only when the current scene's GameController holds
			// a CharaSelectScene.
			gameConterller.GetComponent<CharaSelectScene> ().AfterPurchase ();
		}
	}

}
