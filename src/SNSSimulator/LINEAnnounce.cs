using UnityEngine;
using System;
using System.Collections.ObjectModel;
using Common;
using Draw;
using Extend;
using Msg;

namespace SNSSimulator
{
	public class LINEAnnounce : LINEElement
	{
		// 各定数
		public const int	MAIN_FONT_SIZE	= 16;
		public const int	MAX_WORD_LINE	= 2;
		public const int	MAX_WORD_WIDTH	= 300;
		/// <summary>
		/// Indexed by the wrapped line count, so it needs MAX_WORD_LINE + 1 entries; a two-line
		/// announcement gets height 8.0.
		/// </summary>
		public readonly ReadOnlyCollection<float> ANNOUNCE_HEIGHT = Array.AsReadOnly(new float []
		{
			0.0f, 6.0f, 8.0f, 
		});

		// 内部クラス
		private MsgUnit		m_Message		= new MsgUnit();


		// Public Method
		public void Generate(string msg, float posY)
		{
			// 初期化処理
			m_ID			= eID.System;
			
			// メッセージを取得
			this.m_Message.SetMsg(msg, MAX_WORD_LINE, MAX_WORD_WIDTH, MAIN_FONT_SIZE);
			this.posX = 0.0f;
			this.posY = posY;
			this.posZ = 0.0f;

			// 背景を更新。
			string			path = LINESimulator.GetSystemAnnounceSpritePath();
			string			name = LINESimulator.GetSystemAnnounceSpriteName(this.m_Message.msgLine);
			Sprite			sprite = TextureResource.LoadAtlas(path, name);
			GameObject		frame = gameObject.transform.Find("Frame").gameObject;
			SpriteRenderer	renderer = frame.GetComponent<SpriteRenderer>();
			renderer.sprite = sprite;

			// 時刻を更新。
			GameObject	o = gameObject.transform.Find("Time Text").gameObject;
			TextMesh	textmesh = o.GetComponent<TextMesh>();
			textmesh.text = DateTime.Now.ToString("HH:mm");

			// セリフを更新。
			for(int i = 0 ; i < this.m_Message.msgLine ; i ++)
			{
				// SNSテキストを更新。
				string			text = "Main Text" + (i + 1);
				GameObject		mainTextObj = gameObject.transform.Find(text).gameObject;
				TextMesh		mainTextMesh = mainTextObj.GetComponent<TextMesh>();
				mainTextMesh.text = this.m_Message[i];
				mainTextMesh.fontSize = MAIN_FONT_SIZE;
			}

			// 高さを更新。
			this.m_Height = this.ANNOUNCE_HEIGHT[this.m_Message.msgLine];
		}
	}
}
