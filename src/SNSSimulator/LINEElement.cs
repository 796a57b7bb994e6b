/*
 * Base component for rows in the chat simulator: subclasses set the ID and height, and Update
 * hides the row's renderer while it sticks out past the simulator's topY or bottomY unless the
 * simulator's matching overflow flag allows it. A row spans downward from posY to endPosY, and
 * SetDestination drives an Extend.Trans component that moves rows upward.
 */
using UnityEngine;
using Common;
using Extend;

namespace SNSSimulator
{
	public class LINEElement : MonoBehaviour
	{
		// 各定数
		public const float	TRANSLATE_SPEED	= 0.01f;
		

		// 内部変数
		protected LINESimulator	m_Simulator;
		protected eID			m_ID			= eID.None;
		protected float			m_Height;
		private uint			m_Flag;


		// Update
		public void Update()
		{
			// Nothing happens until SetSimulator is called, since the overflow checks read the
			// simulator's bounds.
			if(this.m_Simulator == null) { return; }
			Extend.Rend r = this.gameObject.GetComponent<Extend.Rend>();
			if(r != null)
			{
				r.visible = true;
				if(this.isOverflowTop == true && this.m_Simulator.ChkFlag(LINESimulator.FLAG_TOP_OVERFLOW_OK) == false) { r.visible = false; }
				if(this.isOverflowBottom == true && this.m_Simulator.ChkFlag(LINESimulator.FLAG_BOTTOM_OVERFLOW_OK) == false) { r.visible = false; }
			}
		}
		

		// Accessor
		public Vector3 pos
		{
			get{ return this.transform.position; }
			set{ this.transform.position = value; }
		}
		public float posX
		{
			get{ return this.transform.position.x; }
			set{ Vector3 v = this.transform.position; v.x = value; this.transform.position = v; }
		}
		public float posY
		{
			get{ return this.transform.position.y;  }
			set{ Vector3 v = this.transform.position; v.y = value; this.transform.position = v; }
		}
		public float posZ
		{
			get{ return this.transform.position.z; }
			set{ Vector3 v = this.transform.position; v.z = value; this.transform.position = v; }
		}
		/// <summary>
		/// Rows grow downward, so a row at posY 10 with height 8 ends at 2.
		/// </summary>
		public float endPosY
		{
			get{ return (this.posY - this.height);  }
		}
		public float height
		{
			get{ return this.m_Height; }
		}
		/// <summary>
		/// The plain Overflow properties test the edge that leaves first and the Whole ones the
		/// opposite edge, so a row is wholly above topY only once its bottom passes it.
		/// </summary>
		public bool isOverflowTop
		{
			get{ return (this.posY > this.m_Simulator.topY) ? true : false; }
		}
		public bool isWholeOverflowTop
		{
			get{ return (this.endPosY > this.m_Simulator.topY) ? true : false; }
		}
		public bool isOverflowBottom
		{
			get{ return (this.endPosY < this.m_Simulator.bottomY) ? true : false; }
		}
		public bool isWholeOverflowBottom
		{
			get{ return (this.posY < this.m_Simulator.bottomY) ? true : false; }
		}

		// Public Method
		public void SetDestination(float posY)
		{
			Extend.Trans t = this.gameObject.GetComponent<Extend.Trans>();
			if(t != null) {
				// Only a target above the current position starts a move; a lower or equal target
				// sets the speed to zero and leaves dstPosY unchanged.
				if(posY > t.posY) {
					t.dstPosY	= posY;
					t.speedPosY	= TRANSLATE_SPEED;
				} else {
					t.speedPosY	= 0.0f;
				}
			}
		}

		public void SetSimulator(LINESimulator sim)
		{
			this.m_Simulator = sim;
		}

		public void ForceQuit()
		{
			Extend.Trans t = this.gameObject.GetComponent<Extend.Trans>();
			if(t != null) {
				t.ForceQuit();
			}
		}


		public bool ChkFlag(uint flag)
		{
			return ((this.m_Flag & flag) != 0U) ? true : false;
		}

		public void ClrFlag()
		{
			this.m_Flag = 0U;
		}

		public void SetFlag(uint flag)
		{
			this.m_Flag |= flag;
		}

		public void ResFlag(uint flag)
		{
			this.m_Flag &= ~flag;
		}
	}
}
