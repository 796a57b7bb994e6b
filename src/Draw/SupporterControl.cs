/*
 * Shows one face picture of a supporter character by passing a SUPPORTER_PICID index to the
 * SpriteChanger on the same GameObject. ChangePicture only queues a picture and Update applies it
 * on a later frame. A picture not marked as held is replaced 0.4 seconds later by the last held
 * one, which is Neutral until a held picture is set.
 */
using UnityEngine;

namespace Draw {
// 応援キャラクター制御
	public class SupporterControl : MonoBehaviour {
		public enum SUPPORTER_PICID{
			NONE = -1,
			START = 0,

			Neutral = 0,
			Attack,
			Damage,
			Defeat,
			Down,
			Win,
			Lose,
			Pinch,

			NUM
		};

		private SpriteChanger	_sChanger;

		private SUPPORTER_PICID	_NextPic = SUPPORTER_PICID.NONE;
		private SUPPORTER_PICID	_HoldPic;
		private bool _IsHoldPicture = true;

		private float _updateTimer = 0.0f;
		private const float _updateInterval = 0.4f;


		void Start(){
			changePicture(SUPPORTER_PICID.Neutral);
		}

		void Update(){
			if(_NextPic != SUPPORTER_PICID.NONE){
				_updateTimer -= Time.deltaTime;
				if(_updateTimer < 0.0f){
					changePicture(_NextPic);
					// While _IsHoldPicture stays false, this branch also runs after the held
					// picture is applied, so that picture is reapplied every 0.4 seconds until the
					// next ChangePicture call.
					if(_IsHoldPicture == false){
						_NextPic = _HoldPic;
						_updateTimer = _updateInterval;
					} else{
						_NextPic = SUPPORTER_PICID.NONE;
					}
				}
			}
		}

		// 顔を変える
		public void ChangePicture(SUPPORTER_PICID picid, bool holdPicture = false){
			_NextPic = picid;
			_IsHoldPicture = holdPicture;
			if(_IsHoldPicture){
				_HoldPic = picid;
			}
			_updateTimer = 0.0f;
		}

		// Spriteの変更
		private void changePicture(SUPPORTER_PICID picid){
			getSpriteChanger();
			_sChanger.ChangeSprite((int)picid);
		}

		private void getSpriteChanger(){
			if(_sChanger != null) return;
			_sChanger = this.GetComponent<SpriteChanger>();
		}
	}
}
