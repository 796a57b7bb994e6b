using UnityEngine;
using System;
using System.Collections.ObjectModel;
using Common;
using Draw;
using Extend;
using Msg;

namespace SNSSimulator
{
	public class LINEMessage : LINEElement
	{
		// 各定数
		public const int	LEFT_MARGIN	= 4;
		public const int	MAIN_FONT_SIZE	= 20;
		public const int	MAX_WORD_LINE	= 3;
		public const int	MAX_WORD_WIDTH	= 270;
		public const float	LINE_INTERVAL	= 2.5f;
		/// <summary>
		/// Both tables are indexed by wrapped line count from 0 to MAX_WORD_LINE; a three-line
		/// bubble is 14.0 high from others and 11.0 from the player.
		/// </summary>
		public readonly ReadOnlyCollection<float> MSG_HEIGHT = Array.AsReadOnly(new float []
		{
			0.0f, 8.0f, 11.0f, 14.0f, 
		});
		public readonly ReadOnlyCollection<float> MSG_HEIGHT_SELF = Array.AsReadOnly(new float []
		{
			0.0f, 5.0f, 8.0f, 11.0f, 
		});

		// 内部クラス
		private MsgUnit		m_Message		= new MsgUnit();


		// Public Method
		public void Generate(eID id, string msg, float posY)
		{
			// 初期化処理
			this.m_ID			= id;
			
			// メッセージを取得
			this.m_Message.SetMsg(msg, MAX_WORD_LINE, MAX_WORD_WIDTH, MAIN_FONT_SIZE);
			this.posX = LINESimulator.IsPlayer(id) ? 52.0f : LEFT_MARGIN;
			this.posY = posY;
			this.posZ = 0.0f;
			
			if(!LINESimulator.IsPlayer(id)){
			// アイコンを更新。
			{
				string			path = LINESimulator.GetFaceIconSpritePath();
				// Needs SetSimulator to have been called first, as does the name lookup below.
				string			name = this.m_Simulator.GetFaceIconSpriteName(this.m_ID);
				Sprite			sprite = TextureResource.LoadAtlas(path, name);
				GameObject		icon = gameObject.transform.Find("Face Icon").gameObject;
				SpriteRenderer	renderer = icon.GetComponent<SpriteRenderer>();
				renderer.sprite = sprite;
			}
			}

			// 背景を更新。
			{
				string			path = LINESimulator.GetWordContainerSpritePath();
				string			name = LINESimulator.GetWordContainerSpriteName(this.m_Message.msgLine, LINESimulator.IsPlayer(id));
				Sprite			sprite = TextureResource.LoadAtlas(path, name);
				GameObject		frame = gameObject.transform.Find("Word Icon").gameObject;
				SpriteRenderer	renderer = frame.GetComponent<SpriteRenderer>();
				renderer.sprite = sprite;
			}

			// セリフを更新。
			for(int i = 0 ; i < this.m_Message.msgLine ; i ++){
				// SNSテキストを更新。
				string			text = "SNS Text" + (i + 1);
				GameObject		mainTextObj = gameObject.transform.Find(text).gameObject;
				TextMesh		mainTextMesh = mainTextObj.GetComponent<TextMesh>();
				mainTextMesh.text = this.m_Message[i];
				mainTextMesh.fontSize = MAIN_FONT_SIZE;
			}

			if(!LINESimulator.IsPlayer(id)){
			// 名前を更新。
			{
				GameObject		o = gameObject.transform.Find("Name Text").gameObject;
				TextMesh		text = o.GetComponent<TextMesh>();
				text.text = this.m_Simulator.GetName(id);
			}
			}

			if(LINESimulator.IsPlayer(id)){
			// 既読を更新。
			{
				GameObject		o = gameObject.transform.Find("Receipt Text").gameObject;
				TextMesh		text = o.GetComponent<TextMesh>();
				text.text = "既読";
				Vector3			v = o.transform.position;
				// The shift is relative to the label's current position: three lines move it down
				// 2 × 2.5 = 5.0, and a second Generate on the same object would shift it again.
				v.y = v.y - ((this.m_Message.msgLine - 1) * LINE_INTERVAL);
				o.transform.position = v;
			}
			}

			// 時刻を更新。
			{
				GameObject		o = gameObject.transform.Find("Time Text").gameObject;
				TextMesh		text = o.GetComponent<TextMesh>();
				// The time label is emptied here, so only its position changes with the line
				// count.
				text.text = "";
				Vector3			v = o.transform.position;
				v.y = v.y - ((this.m_Message.msgLine - 1) * LINE_INTERVAL);
				o.transform.position = v;
			}

			// 高さを更新。
			if(LINESimulator.IsPlayer(id)){
				this.m_Height = this.MSG_HEIGHT_SELF[this.m_Message.msgLine];
			} else {
				this.m_Height = this.MSG_HEIGHT[this.m_Message.msgLine];
			}
		}
	}
}
