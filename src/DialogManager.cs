/*
 * Shows dialogs one at a time from a queue. Generate fills a DialogManagerData and enqueues it.
 * When no dialog is open, Update dequeues the next one, instantiates the prefab chosen by its type
 * and hands the dialog control a close callback. The close callbacks run the data's OnCloseAction
 * and clear currentDialogData, which lets a later Update open the next queued dialog. Until a
 * shown dialog calls back, every later request waits in the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TALNOVIO.InfoPopup;

public class DialogManagerData {
    public DialogManager.DIALOG_TYPE Type = DialogManager.DIALOG_TYPE.NONE;
    /// <summary>
    /// Handed to the dialog controls through SetDialogData; the manager itself never invokes it.
    /// </summary>
    public System.Action<int> cbFunc = null;
	/// <summary>
	/// Set only by the NCINFO overload of Generate, and run by the manager when the dialog closes.
	/// </summary>
	public System.Action<int> OnCloseAction = null;
    public string Text = "" ;
    public InformationData NCInfoData = null;
}
public class DialogManager : MonoBehaviour {

    public GameObject StaminaDialogObj;
    public GameObject YesNoDialogObj;
	public GameObject GiveUpDialogObj;
	public GameObject OKDialogObj;
	public GameObject NCInfoDialogObj;
	
	public enum DIALOG_TYPE {
        NONE = -1,
        STAMINA_ADD = 0,
        STAMINA_ZERO = 1,
        YESNO_BATTLE_START = 2,
		YESNO_ENQUETE = 3,
		YESNO_ASK_REVIEW = 4,
		YESNO_GIVEUP = 5,
		YESNO_PLAY_ADMOVIE = 6,
		YESNO_GET_FREE_FIGHTER_FOX01 = 7,
		YESNO_GET_FREE_FIGHTER_COW01 = 8,
		YESNO_GET_FREE_FIGHTER_PENGUIN01 = 9,
	
		OK_NORMAL = 10,
		NCINFO = 11,
	
        NUM,
    }

	// ダイアログの結果: the buttons every dialog callback switches on (Common.Define.eButton).
	public enum DIALOG_RESULT {
		OK = Common.Define.eButton.YesNoDialog_Yes,
		CANCEL = Common.Define.eButton.YesNoDialog_No,
	}

	#region UNITY_FUNCS
	// Update is called once per frame
	void Update () {
	    // A non-null currentDialogData means a dialog is open, so at most one dialog is
	    // instantiated at a time.
	    if (currentDialogData == null && dialogQueue.Count > 0)
        {
            currentDialogData = dialogQueue.Dequeue();

            // NONE or NUM match no case. No dialog opens, currentDialogData stays set, and later
            // queued dialogs keep waiting.
            switch (currentDialogData.Type)
            {
                case DIALOG_TYPE.STAMINA_ADD:
                case DIALOG_TYPE.STAMINA_ZERO:
                    generateStaminaDialog(currentDialogData);
                    break;
                case DIALOG_TYPE.YESNO_BATTLE_START:
				case DIALOG_TYPE.YESNO_ENQUETE:
				case DIALOG_TYPE.YESNO_ASK_REVIEW:
				case DIALOG_TYPE.YESNO_GIVEUP:
				case DIALOG_TYPE.YESNO_PLAY_ADMOVIE:
				case DIALOG_TYPE.YESNO_GET_FREE_FIGHTER_FOX01:
				case DIALOG_TYPE.YESNO_GET_FREE_FIGHTER_COW01:
				case DIALOG_TYPE.YESNO_GET_FREE_FIGHTER_PENGUIN01:
                    generateYesNoDialog(currentDialogData);
                    break;
				case DIALOG_TYPE.OK_NORMAL:
					generateOKDialog(currentDialogData);
					break;
				case DIALOG_TYPE.NCINFO:
					generateNCInfoDialog(currentDialogData);
					break;
				}
        }
	}
	#endregion // UNITY_FUNCS
	

	/// <summary>
	/// Only enqueues; the dialog appears on a later Update. Text and cb reach the dialog control,
	/// while OnCloseAction stays null.
	/// </summary>
	public void Generate(DIALOG_TYPE type, string text  = "", System.Action<int> cb = null)
    {
        DialogManagerData data = new DialogManagerData();
        data.Type = type;
        data.Text = text;
        data.cbFunc = cb;

        dialogQueue.Enqueue(data);
    }

	// Infoのダイアログを呼ぶ関数
	public void Generate(DIALOG_TYPE type, InformationData id, System.Action<int> OnClose = null )
	{
		// This overload accepts only NCINFO; any other type is dropped without enqueuing.
		if( type != DIALOG_TYPE.NCINFO ){
			return;
		}
		
		DialogManagerData data = new DialogManagerData();
		data.Type = type;
		data.NCInfoData = id;
		data.OnCloseAction = OnClose;
		
		dialogQueue.Enqueue(data);
	}
	
    private void generateStaminaDialog(DialogManagerData ddata)
    {
        GameObject dialog = null;

        dialog = Object.Instantiate(this.StaminaDialogObj, Vector3.zero, Quaternion.identity) as GameObject;
        StaminaDialogControl control = dialog.GetComponent<StaminaDialogControl>();
        control.SetDialogData(ddata, _OnCloseDialog);

    }

    private void generateYesNoDialog(DialogManagerData ddata)
    {
        GameObject dialog = null;
		// The give-up dialog uses its own prefab but the same YesNoDialogControl component.
		if( ddata.Type == DIALOG_TYPE.YESNO_GIVEUP ){
			dialog = Object.Instantiate(this.GiveUpDialogObj, Vector3.zero, Quaternion.identity) as GameObject;
		} else {		
		    dialog = Object.Instantiate(this.YesNoDialogObj, Vector3.zero, Quaternion.identity) as GameObject;
		}
        YesNoDialogControl control = dialog.GetComponent<YesNoDialogControl>();
        control.SetDialogData(ddata, _OnCloseDialog);
    }

	private void generateOKDialog(DialogManagerData ddata)
    {
        GameObject dialog = null;
        dialog = Object.Instantiate(this.OKDialogObj, Vector3.zero, Quaternion.identity) as GameObject;
        OKDialogControl control = dialog.GetComponent<OKDialogControl>();
        control.SetDialogData(ddata, _OnCloseDialog);
    }

	private void generateNCInfoDialog(DialogManagerData ddata)
	{
		GameObject dialog = null;
		
		dialog = Object.Instantiate(this.NCInfoDialogObj, Vector3.zero, Quaternion.identity) as GameObject;
		InformationDialog control = dialog.GetComponent<InformationDialog>();
		// The NC info dialog reports an int on close, which _OnCloseDialog_NCInfo forwards. The
		// other dialogs close through _OnCloseDialog, which always passes 0.
		control.mCloseAction = _OnCloseDialog_NCInfo;
		control.ShowDialog(ddata.NCInfoData);
	}
	
    // ダイアログが閉じた状態
    private void _OnCloseDialog()
    {
		// For requests from the first Generate overload, OnCloseAction is null, so the only effect
		// is clearing the current dialog.
		if (this.currentDialogData.OnCloseAction != null)
		{
			this.currentDialogData.OnCloseAction(0);
		}
        this.currentDialogData = null;
    }
	// ダイアログが閉じた状態 NCInfo
	private void _OnCloseDialog_NCInfo( int id )
	{
		if (this.currentDialogData.OnCloseAction != null)
		{
			this.currentDialogData.OnCloseAction(id);
		}
        this.currentDialogData = null;
	}
    /// <summary>
    /// Shared by Update and the close callbacks to gate the queue.
    /// </summary>
    DialogManagerData currentDialogData = null;
    Queue<DialogManagerData> dialogQueue = new Queue<DialogManagerData>();
}
