/*
 * Draws a gauge bar with a text label that fills or empties relative to a maximum. Display sets
 * the direction, label, maximum and color and resets the value to zero. Callers then feed values
 * through SetValue, and Update rescales the bar every frame while it is shown. UnDisplay clears
 * the label and values and hides the bar and frame, and setting IsUse to false makes Display do
 * nothing.
 */
using UnityEngine;
using Actor.Player;
using Messages;

namespace BoxGame
{
	public class StateGuageControl : MonoBehaviour
	{
		public enum Type
		{
			NONE = -1,
			
			Increase,
			Decrease,
			
			NUM
		};

		SpriteRenderer _Bar;

		bool IsDisplay;

		public bool IsUse = true;
		const string _defaultText = "HOGE";

		string _Text = string.Empty;

		[SerializeField] float _MaxValue = 0.0f;
		[SerializeField] float _CurrentValue = 0.0f;
		Color32 _CurrentColor = new Color32(0,0,0,0);

		TextMesh _textMesh;

		Type _Type;

		public float GUAGE_XSCALE_MAX = 77.3f;

		void Awake()
		{
			// The parts are found in Awake, so they are ready before Start clears the text and
			// hides the gauge.
			_Bar = transform.Find("Bar").GetComponent<SpriteRenderer>();
			_textMesh = transform.Find("Text").GetComponent<TextMesh>();
		}

		void Start()
		{
			setText( string.Empty );

			UnDisplay();
		}

		void Update()
		{
			if( IsDisplay )
			{
				updateGuage();
			}
		}

		/// <summary>
		/// 描画
		/// </summary>
		public void Display( Type _type, string _text, float _maxvalue, Color _color )
		{
			if( IsUse == false )
				return;

			_Type = _type;
			_Text = _text;
			_MaxValue = _maxvalue;
			_CurrentValue = 0;
			_CurrentColor = _color;

			changeDisplay( true );
		}

		/// <summary>
		/// 非描画
		/// </summary>
		public void UnDisplay()
		{
			_Text = string.Empty;
			_MaxValue = 0.0f;
			_CurrentValue = 0.0f;

			changeDisplay( false );
		}

		public void SetValue( float _value )
		{
			_CurrentValue = _value;
		}

		/// <summary>
		/// 表示が変更されたときの処理
		/// </summary>
		/// <param name="display">If set to <c>true</c> display.</param>
		private void changeDisplay( bool display )
		{
			_Bar.GetComponent<Renderer>().enabled = display;
			// The color is reapplied on every change, hiding included, so the bar keeps the color
			// of the last Display.
			_Bar.color = _CurrentColor;
			transform.Find("BarFrame").GetComponent<SpriteRenderer>().GetComponent<Renderer>().enabled = display;

			if( display )
			{
				setText( _Text );
			}
			else
			{
				setText( string.Empty );
			}

			IsDisplay = display;
		}

		private void updateGuage()
		{
            float Base =  _CurrentValue; // MAX _MaxValue
			float BaseMax = _MaxValue;
			float BaseMin = 0.0f;
			// Values above the maximum or below zero leave the bar at its last width.
			if( Base > BaseMax )
				return;
			
			if( Base < BaseMin )
				return;
			
            float Dest;
			if( _Type == Type.Decrease )
			{
				// Decrease fills the bar by what remains and Increase by what has built up. With
				// max 10, value 4 and full width 77.3, Decrease gives (10-4)/10*77.3 = 46.38 and
				// Increase gives 4/10*77.3 = 30.92.
				Dest = (BaseMax-Base)/BaseMax*GUAGE_XSCALE_MAX;
			}
			else
			{
				Dest = Base/BaseMax*GUAGE_XSCALE_MAX;
			}
			if( Dest < 0 )
			{
                Dest = 0;
            }
            if( Dest > GUAGE_XSCALE_MAX )
            {
                Dest = GUAGE_XSCALE_MAX;
            }
			
            _Bar.transform.localScale = new Vector3( Dest, _Bar.transform.localScale.y, _Bar.transform.localScale.z );
		}

		private void setText( string text )
		{
			_textMesh.text = text;
		}
	}
}
