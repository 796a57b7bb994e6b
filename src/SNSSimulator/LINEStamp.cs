/*
 * Fills a stamp prefab for one speaker and records the height by which the simulator stacks it.
 * Generate needs SetSimulator to be called first, because non-player stamps look up their face
 * icon and name through m_Simulator. The prefab must have the child objects that Generate finds by
 * name: Face Icon, Stamp, Name Text, Receipt Text and Time Text.
 */
using UnityEngine;

namespace SNSSimulator
{
	//--------------------------------------
	//	LINEのスタンプを判定、表示するクラス
	//--------------------------------------
	public class LINEStamp : LINEElement
	{
		public const float STAMP_HEIGHT = 20.0f;
		public const float STAMP_HEIGHT_SELF = 17.0f;

		private eStamp m_StampID = eStamp.None;

		public void Generate(eID id, eStamp stampID, float posY)
		{
			m_ID = id;
			m_StampID = stampID;

			// The player's own stamps sit 48 units to the right and skip the face icon and the
			// name; only they get the receipt text.
			posX = LINESimulator.IsPlayer(id) ? 48.0f : 0.0f;
			this.posY = posY;
			this.posZ = 0.0f;

			if(!LINESimulator.IsPlayer(id))
			{
				string spritePath = LINESimulator.GetFaceIconSpritePath();
				string spriteName = m_Simulator.GetFaceIconSpriteName(m_ID);
				Sprite sprite = Draw.TextureResource.LoadAtlas(spritePath, spriteName);
				GameObject gameObj = gameObject.transform.Find("Face Icon").gameObject;
				SpriteRenderer renderer = gameObj.GetComponent<SpriteRenderer>();
				renderer.sprite = sprite;
			}

			string stampPath = LINESimulator.GetStampSpritePath();
			string stampName = LINESimulator.GetStampSpriteName(m_StampID);
			Sprite stampSprite = Draw.TextureResource.LoadAtlas(stampPath, stampName);
			GameObject stampObj = gameObject.transform.Find("Stamp").gameObject;
			SpriteRenderer stampRenderer = stampObj.GetComponent<SpriteRenderer>();
			stampRenderer.sprite = stampSprite;

			if(!LINESimulator.IsPlayer(id))
			{
				GameObject nameObj = gameObject.transform.Find("Name Text").gameObject;
				TextMesh nameMesh = nameObj.GetComponent<TextMesh>();
				nameMesh.text = m_Simulator.GetName(id);
			}

			if(LINESimulator.IsPlayer(id))
			{
				GameObject receiptObj = gameObject.transform.Find("Receipt Text").gameObject;
				TextMesh receiptMesh = receiptObj.GetComponent<TextMesh>();
				receiptMesh.text = "既読";
			}

			GameObject timeObj = gameObject.transform.Find("Time Text").gameObject;
			TextMesh timeMesh = timeObj.GetComponent<TextMesh>();
			// Time Text shows the local clock at creation time in 24-hour HH:mm form.
			timeMesh.text = System.DateTime.Now.ToString("HH:mm");


			// Own stamps count as 17 units of height, others as 20.
			if(LINESimulator.IsPlayer(id))
			{
				m_Height = STAMP_HEIGHT_SELF;
			}else
			{
				m_Height = STAMP_HEIGHT;
			}
		}
	};
}
