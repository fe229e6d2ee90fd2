/*
 * Shows a count on a text label, either as a number put into a master-data text template or as a
 * minutes:seconds timer, and turns the label red as the value nears zero. Open(int) stores the
 * start value that SetCount uses for its red test as a fraction, while SetTime tests against a
 * fixed thirty seconds. SubCount and SetTime can also play the emphasize animation, and Close
 * resets the shared m_count to zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiCountDownWindow : UiBaseWindow
	{
		[SerializeField]
		private Text					m_txt							= null;		// テキスト


		//-------------------------------------------------- メンバ --------------------------------------------------//
		private const float DANGER_RATE = 0.3f;
		private const int DANGER_TIME = 30;	// 危険カウントのライン

		/// <summary>
		/// SetTimeText plays the emphasize animation when the timer crosses one of these marks. For
		/// example, a change from m_count 61 to 60 seconds crosses 60, but a later change from 60
		/// to 59 crosses none.
		/// </summary>
		private readonly int[]	m_EmphasizeTimes  = new int[] { 10, 30, 60, 120, 180, 300 };
		private int m_startCount = 0;
		private int m_count = 0;

		static System.Action gsa;

		//-------------------------------------------------- プロパティ --------------------------------------------------//
		public override bool showing { get { return gameObject.activeSelf; } }

		//-------------------------------------------------- メソッド --------------------------------------------------//

		//! [MonoBehaviourコールバック]初期化
		protected override void Awake()
		{
			base.Awake();
			SetActive( false );
		}

		//! [MonoBehaviourコールバック]更新
		protected override void Update()
		{
			base.Update();
		}

		//--------------------------------------------------------------------------------
		public void Open()
		{
			SetActive( true );
			UiCommon.SetColor( m_txt, UiCommon.ColorType.White );
		}
		//--------------------------------------------------------------------------------
		public void Open( int count )
		{
			SetActive( true );
			UiCommon.SetColor( m_txt, UiCommon.ColorType.White );
			// This is the baseline for the red test in SetCount; the plain Open keeps the previous
			// value.
			m_startCount = count;
			SetCount( count );
		}
		//--------------------------------------------------------------------------------
		public void Close()
		{
			m_count = 0;
			SetActive( false );
		}

		//--------------------------------------------------------------------------------
		public void SetCount( int count )
		{
			// マイナスになるのを防ぐ
			m_count = Mathf.Max(0, count);
			string text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("FLD1601", false);
			m_txt.text = text.Replace( "<COUNT>", m_count.ToString() );
			// The ratio is rounded to two places and compared with DANGER_RATE. With a start of
			// 10, a count of 3 gives 0.3 and turns red, while a count of 4 gives 0.4 and stays
			// white.
			if( System.Math.Round((float)m_count / (float)m_startCount, 2 ) <= DANGER_RATE ){	// 制限したら文字色を赤にする
				UiCommon.SetColor( m_txt, UiCommon.ColorType.Red );	
			}
			else{
				UiCommon.SetColor( m_txt, UiCommon.ColorType.White );
			}
		}
		//--------------------------------------------------------------------------------
		public void SubCount( int sub = 1)
		{
			SetCount( m_count - sub );
			PlayAnimationEmphasize();
		}
		//--------------------------------------------------------------------------------
		public void SetTime( float seconds )
		{
			SetTimeText( Mathf.CeilToInt(seconds) );
		}
		//--------------------------------------------------------------------------------
		private void SetTimeText( int seconds )
		{
			for( int i = 0 ; i < m_EmphasizeTimes.Length ; i++ ){
				if( m_count > m_EmphasizeTimes[i] && seconds <= m_EmphasizeTimes[i] ){
					PlayAnimationEmphasize();
				}
			}
			// m_count is stored after the threshold loop, so the loop compares the old time with
			// the new one. It holds total seconds, which the red test below uses.
			m_count = seconds;

			// For 125 seconds this gives min 2 and a remainder of 5, shown as "2:05".
			int min = seconds / 60;
			seconds = seconds % 60;
			m_txt.text = min.ToString() + ":" + seconds.ToString( "00" );
			if( m_count <= DANGER_TIME ){	// 制限したら文字色を赤にする
				UiCommon.SetColor( m_txt, UiCommon.ColorType.Red );	
			}
			else{
				UiCommon.SetColor( m_txt, UiCommon.ColorType.White );
			}
		}
		//--------------------------------------------------------------------------------
		//! animationEmphasize
		public void PlayAnimationEmphasize()
		{
			//playing アニメ中は再生しない
			if( animCtrl.playing ) return;
			
			// This is reached only when no animation is playing, so repeated calls during one
			// emphasize are dropped rather than restarting it.
			PlayAnimation ( "emphasize" , () => {} );
		}
	}
}
