/*
 * Downloads a JSON list of notice entries through the required WWWTimeOut component, stores them
 * by id, and shows unread ones one after another as NCINFO dialogs through the scene's
 * DialogManager. ShowInformation starts the request, and WWWSuccess fills the map and then calls
 * GetInfoSuccess. By default GetInfoSuccess shows the first entry whose id exceeds the read
 * number. Each dialog's close callback opens the next entry with a larger id; when none remains it
 * calls the stored end action, records the last closed id and saves options. EndInfoAction gets -1
 * when there is nothing to show.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace TALNOVIO.InfoPopup
{
    [RequireComponent (typeof (WWWTimeOut))]
    public class InformationControl : MonoBehaviour
    {
        public System.Action GetInfoFailed;
        public System.Action GetInfoSuccess;
        public System.Action<int> EndInfoAction;
        System.Action<int>        mEndAction;
        /// <summary>
        /// Read threshold given to ShowInformation; entries with ids at or below it are treated as
        /// already seen.
        /// </summary>
        int                       mReadNo;

        /// <summary>
        /// Static, so the last closed id is shared across instances; it is written when the dialog
        /// chain ends, just before options are saved.
        /// </summary>
        public static int AlreadyReadNum = 0;

        Dictionary<int, InformationData> mInformationMap = new Dictionary<int, InformationData> ();

        public void ShowInformation(int readNo = 0)
        {
            mReadNo = readNo;
            // The default handler is installed only when none is set, so a caller-supplied
            // GetInfoSuccess replaces the automatic display.
            if(this.GetInfoSuccess == null)
            {
                this.GetInfoSuccess = this._ShowNotLookInformation;
            }
            WWWTimeOut timeout = this.GetComponent<WWWTimeOut>();
            timeout.FailedAction = this.GetInfoFailed; //情報取得失敗
            timeout.SuccessActionJson = this.WWWSuccess;
            // Failure goes straight to GetInfoFailed, while success goes through WWWSuccess to
            // parse the JSON.
            timeout.SetURL("http://www.publisher.example/product/gameProject/06_Nekopan/InfoList_Android.txt");
        }

        void WWWSuccess (JSONObject json)
        {
            // Cleared first so a repeated call neither keeps entries from an earlier download nor
            // hits duplicate keys in Add.
            mInformationMap.Clear ();

            var infoList = json.GetArray ("Information");

            // 情報がないので終了
            if(infoList == null)
            {
                // A missing Information array ends with -1, the value used throughout for nothing
                // shown.
                if(this.EndInfoAction != null)
                {
                    this.EndInfoAction.Invoke(-1);
                }
                return;
            }

            foreach (var entry in infoList)
            {
                var jsonInfo = entry.Obj;

                //id取得
                System.Int32 id = (System.Int32)jsonInfo.GetNumber ("id");
                //title取得
                string title    = jsonInfo.GetString ("title");
                //message取得
                string message  = jsonInfo.GetString ("message");
                //imageUrl取得
                string imageUrl = jsonInfo.GetString ("imageUrl");
                //moveUrl取得
                string moveUrl  = jsonInfo.GetString ("moveUrl");

                // 登録
                mInformationMap.Add (id, new InformationData (id, title, message, imageUrl, moveUrl));
            }

            // 情報がないので終了
            if(mInformationMap.Count == 0)
            {
                if(this.EndInfoAction != null)
                {
                    this.EndInfoAction.Invoke(-1);
                }
                return;
            }

            // Reached only when at least one entry is stored.
            if(this.GetInfoSuccess != null)
            {
                this.GetInfoSuccess();
            }
        }

        public void _ShowNotLookInformation()
        {
            // This parameterless form matches System.Action, so it can serve as the default
            // GetInfoSuccess.
            this._ShowNotLookInformation(mReadNo, this.EndInfoAction);
        }
        
        public void _ShowNotLookInformation(int             readNo,
                                            System.Action<int> endInfoAction)
        {
            var shown = false;
            foreach (var pair in mInformationMap)
            {
                // Takes the first key above readNo in enumeration order. With readNo 2 and ids 1,
                // 3, 4 enumerated in that order, it shows 3.
                if(pair.Key > readNo)
                {
                    this._ShowInformationPU (pair.Key, endInfoAction);
                    shown = true;
                    break;
                }
            }

            // 表示する情報がないので終了
            if(shown == false &&
               endInfoAction != null)
            {
                endInfoAction.Invoke(-1);
                return;
            }
        }

        void _ShowInformationPU (int infoId, System.Action<int> endInfoAction)
        {
            // Kept so the close chain can report back to this caller once the last dialog closes.
            mEndAction = endInfoAction;
            this._ShowInfoDialog (infoId);
        }

        void _ShowInfoDialog (int infoNo)
        {
            // If no DialogManager object exists, nothing is shown and the end action is never
            // called.
            GameObject dialogHandle = GameObject.Find ("DialogManager");
            if (dialogHandle != null)
            {
                DialogManager mgr = dialogHandle.GetComponent<DialogManager> ();
                mgr.Generate (DialogManager.DIALOG_TYPE.NCINFO, mInformationMap[infoNo], this._OnCloseInfoDialog);
            }
        }

        /// <summary>
        /// Close callback for every dialog in the chain. It opens the first larger id in
        /// enumeration order and passes itself again so the chain continues. For example, with ids
        /// 1, 3, 4, closing 3 opens 4, and closing 4 ends the chain.
        /// </summary>
        void _OnCloseInfoDialog (int closeInfoId)
        {
            foreach (var pair in mInformationMap)
            {
                var nextId = pair.Key;
                if(nextId > closeInfoId)
                {
                    GameObject dialogHandle = GameObject.Find ("DialogManager");
                    if (dialogHandle != null)
                    {
                        DialogManager mgr = dialogHandle.GetComponent<DialogManager> ();
                        mgr.Generate (DialogManager.DIALOG_TYPE.NCINFO,
                                      mInformationMap[nextId],
                                      this._OnCloseInfoDialog);
                    }
                    // Returns even when no DialogManager exists, so in that case the end action
                    // and the save are both skipped.
                    return;
                }
            }

            // Callback
            if(mEndAction != null)
            {
                // Receives the id of the last dialog closed, not -1.
                mEndAction.Invoke(closeInfoId);
            }
            InformationControl.AlreadyReadNum = closeInfoId;
            Data.SaveLoadManager.GetInstance().SaveOption();
        }
    }

    public class InformationData
    {
        private System.Int32 id	     = 0;
        private string	     title   = string.Empty;
        private string	     message = string.Empty;
        private	string       imageUrl = string.Empty;
        private string       moveUrl = string.Empty;

        public InformationData(System.Int32 id,
                               string title, string message,
                               string imageUrl, string moveUrl)
        {
            this.Id       = id;
            this.Title    = title;
            this.Message  = message;
            this.ImageUrl = imageUrl;
            this.MoveUrl  = moveUrl;
        }

        public System.Int32 Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }
        
        public string ImageUrl
        {
            get { return this.imageUrl; }
            set { this.imageUrl = value; }
        }

        public string MoveUrl
        {
            get { return this.moveUrl; }
            set { this.moveUrl = value; }
        }
    }
}
