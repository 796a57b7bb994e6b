/*
 * Popup that displays one notice entry. Awake caches the title, message and image widgets, and
 * Start attaches the main camera to the canvas. ShowDialog fills the texts and, when an image
 * address is present, downloads it through WWWTimeOut and turns it into a sprite. Tapping the
 * image plays a sound and opens the entry's link. Close plays a sound, hands the entry id to
 * mCloseAction and destroys the dialog, while Update reactivates Panel on any frame it is
 * inactive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TALNOVIO.InfoPopup
{
    public class InformationDialog :	MonoBehaviour
    {
        enum SE_ID
        {
            NONE  = -1,	
            CommonSubmit,
            CommonCancel,
            NUM,
        };

        private int mInfoId = 0;
        private Text  mTextTitle;
        private Text  mTextMessage;
        private Image mImageInfo;
        private string mMoveUrl;
        public System.Action<int>      mCloseAction = null;
        public GameObject              Panel = null;

        void Awake ()
        {
            // Paths must match the child hierarchy; otherwise Find returns null and the
            // GetComponent call throws.
            mTextTitle   = this.transform.Find ("Panel/TextTitle").GetComponent<Text>();
            mTextMessage = this.transform.Find ("Panel/ImageCenter/TextMessage").GetComponent<Text>();
            mImageInfo   = this.transform.Find ("Panel/ImageCenter/ImageInfo").GetComponent<Image>();
		}
			
        void Start ()
        {
            GameObject objCam = GameObject.Find ("Main Camera");
            Camera mainCamera = null;
            if (objCam != null)
            {
                mainCamera = objCam.GetComponent<Camera> ();
            }
            // カメラがあれば
            if (mainCamera != null)
            {
                // ワールドカメラを設定
                var canvasNC = this.GetComponent<Canvas> ();
                // Without a Main Camera object the canvas keeps its existing world camera.
                canvasNC.worldCamera = mainCamera;
            }
        }


        void Update()
        {
            // 最初すごい勢いでやってるのでアクティブ処理
            if (Panel.activeSelf == false)
            {
                 Panel.SetActive (true);
            }
        }

        public void ShowDialog(InformationData data)
        {
            // Stored so Close can report which entry was dismissed.
            mInfoId                  = data.Id;
            // title	
            this.mTextTitle.text     = data.Title;
            // message
            this.mTextMessage.text   = data.Message;
            // moveurl
            this.mMoveUrl            = data.MoveUrl;
            // MoveUrlが無ければイベント削除
            if(this.mMoveUrl == string.Empty)
            {
                // Removing the Button leaves the image visible but no longer clickable.
                UnityEngine.Object.Destroy (this.mImageInfo.GetComponent<Button> ());
            }

            // With no image address the image object is hidden and no download is set up.
            if(data.ImageUrl == string.Empty)
            {
                this.mImageInfo.gameObject.SetActive (false);
            }
            else
            {
                // imageurl
                WWWTimeOut timeout = this.GetComponent<WWWTimeOut>();
                timeout.SetURL (data.ImageUrl);
                // The sprite is replaced only when the texture arrives; until then the image keeps
                // whatever sprite it already had.
                timeout.SuccessActionTex = delegate(Texture2D tex2d) {
                    mImageInfo.sprite = GetSpriteForTex2d (tex2d);
                };
            }
        }

        public void ClickImage()
        {
            GameObject audioHandle      = Lib.Audio.GetInstance ();
            Lib.Audio audio             = audioHandle.GetComponent<Lib.Audio> ();
            audio.PlaySE ((int)Lib.CONST_SE_IDX.CURSOL00, Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault (false));
            
            Application.OpenURL (mMoveUrl);
        }
			
        public void Close ()
        {
            GameObject audioHandle      = Lib.Audio.GetInstance ();
            Lib.Audio audio             = audioHandle.GetComponent<Lib.Audio> ();
            audio.PlaySE ((int)Lib.CONST_SE_IDX.CURSOL00, Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault (false));
            
            if(mCloseAction != null)
            {
                mCloseAction (this.mInfoId);
            }
            // The callback runs before destruction, so a handler that opens the next dialog does
            // so while this one still exists.
            Destroy (this.gameObject);
        }

        private Sprite GetSpriteForTex2d(Texture2D tex2d)
        {
            // Covers the whole texture with a bottom-left pivot; for example, a 256x128 texture
            // gives a 256x128 rect at the origin.
            return Sprite.Create (tex2d,
                                  new Rect (0, 0, tex2d.width, tex2d.height),
                                  Vector2.zero);
        }
    }
}
