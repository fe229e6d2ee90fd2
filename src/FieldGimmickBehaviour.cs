using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// フィールドギミック振る舞いの基本実装クラス
	/// </summary>
	public class FieldGimmickBehaviour
	{
		//オーナーギミックの参照
		protected FieldGimmick m_ownerGimmick;

		/// <summary>
		/// 初期化
		/// </summary>
		public void Initialize( FieldGimmick ownerGimmick )
		{
			// A null owner leaves any earlier owner in place rather than clearing it.
			if( ownerGimmick == null ) return;

			m_ownerGimmick = ownerGimmick;
		}

		/// <summary>
		/// 実行
		/// </summary>
		public virtual void Run()
		{
		}

		/// <summary>
		/// 移動停止
		/// </summary>
		public virtual void StopMove()
		{
			// StopMove does nothing until Initialize has received a non-null owner.
			if( m_ownerGimmick == null ) return;

			m_ownerGimmick.transMoveCtrl.MoveCancel();
			m_ownerGimmick.transMoveCtrl.SpinCancel();
		}

		/// <summary>
		/// リセット
		/// </summary>
		public virtual void Reset()
		{
		}

		/// <summary>
		/// イベント開始時に作用
		/// </summary>
		public virtual void OnEventStart()
		{
		}

		/// <summary>
		/// イベント終了時に作用
		/// </summary>
		public virtual void OnEventEnd()
		{
		}

		/// <summary>
		/// 装置操作メニュー開始時に作用
		/// </summary>
		public virtual void OnMachineryMenuStart()
		{
		}

		/// <summary>
		/// 装置操作メニュー終了時に作用
		/// </summary>
		public virtual void OnMachineryMenuEnd()
		{
		}

		/// <summary>
		/// 戦闘開始時に作用
		/// </summary>
		public virtual void OnBattleStart()
		{
		}

		/// <summary>
		/// 戦闘終了時に作用
		/// </summary>
		public virtual void OnBattleEnd()
		{
		}
		
		/// <summary>
		/// マップジャンプ時に作用
		/// </summary>
		public virtual void OnMapJump()
		{
		}
	}
}
