using UnityEngine;
using UnityEngine.UI;
using Boomlagoon.JSON;

namespace NC.InfoDisplay
{
    /// <summary>
    /// NC情報: the other-app banners "ImageAppliTop" and "ImageAppliBottom" (an Image with a Button each), filled
    /// in list order from the list at Common.Define.NCInfoURL (TALNOVIO's list shape: "Information" entries with
    /// imageUrl and moveUrl). A tap on a banner opens its moveUrl.
    /// </summary>
    [RequireComponent (typeof (WWWTimeOut))]
    public class InformationControl : MonoBehaviour
    {
        static readonly string[] BannerNames = { "ImageAppliTop", "ImageAppliBottom" };

        // 最後に読んだリスト
        static JSONObject sLastList;

        /// <summary>
        /// Reads the list anew and shows it; with useLastList the list read last is shown again without reading.
        /// </summary>
        public void ShowNCInfo(bool useLastList)
        {
            if (useLastList && sLastList != null)
            {
                this.WWWSuccess(sLastList);
                return;
            }
            WWWTimeOut timeout = this.GetComponent<WWWTimeOut>();
            timeout.SuccessActionJson = this.WWWSuccess;
            timeout.SetURL(Common.Define.NCInfoURL);
        }

        void WWWSuccess(JSONObject json)
        {
            sLastList = json;
            var infoList = json.GetArray("Information");
            if (infoList == null)
            {
                return;
            }

            int no = 0;
            foreach (var entry in infoList)
            {
                if (no >= BannerNames.Length)
                {
                    break;
                }
                GameObject banner = GameObject.Find(BannerNames[no++]);
                if (banner == null)
                {
                    continue;
                }

                string moveUrl = entry.Obj.GetString("moveUrl");
                Button button = banner.GetComponent<Button>();
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => Application.OpenURL(moveUrl));

                // 画像
                Image image = banner.GetComponent<Image>();
                WWWTimeOut timeout = banner.GetComponent<WWWTimeOut>();
                if (timeout == null)
                {
                    timeout = banner.AddComponent<WWWTimeOut>();
                }
                timeout.SuccessActionTex = delegate(Texture2D tex2d) {
                    image.sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), Vector2.zero);
                };
                timeout.SetURL(entry.Obj.GetString("imageUrl"));
            }
        }
    }
}
