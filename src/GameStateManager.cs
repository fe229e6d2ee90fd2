/*
 * Runs a stack of game states in which the last entry is the active one. Run drives only that top
 * state. When it reports it is finished, the state is uninitialized and popped, and its successor
 * is pushed. With no successor, the state beneath is reactivated with the finished state's value.
 * Add informs the outgoing top state before pushing and initializing the new one.
 */
using UnityEngine;

namespace Garveto
{
	/// <summary>
	/// ゲームステート管理クラス
	/// </summary>
	[DisallowMultipleComponent]
	public sealed class GameStateManager : SingletonMonoBehaviour<GameStateManager>
	{
		/// <summary>ステートリスト</summary>
		private System.Collections.Generic.List<BaseState> m_stateList = new System.Collections.Generic.List<BaseState>(8);

		/// <summary>ステート数</summary>
		public int stateCount { get { return m_stateList.Count; } }

		/// <summary>
		/// 更新処理
		/// </summary>
		public void Run()
		{
			if (m_stateList.Count > 0)
			{
				var currentState = m_stateList[m_stateList.Count - 1];

				if (currentState.Run())
				{
					// The value is read before Uninitialize so it can still be handed to
					// OnActivate of the state underneath.
					var state = currentState.GetState();
					var nextState = currentState.Uninitialize();

					// Popping before Add means OnDeactivate reaches the state below, not the
					// finished one.
					m_stateList.RemoveAt(m_stateList.Count - 1);

					if (nextState == null)
					{
						if (m_stateList.Count > 0)
						{
							currentState = m_stateList[m_stateList.Count - 1];
							currentState.OnActivate(state);
						}
					}
					else
					{
						Add(nextState);
					}
				}
			}
		}

		/// <summary>
		/// ステートを追加
		/// </summary>
		/// <param name="state">ステート</param>
		public void Add(BaseState state)
		{
			if (state == null)
			{
				return;
			}

			if (m_stateList.Count > 0)
			{
				m_stateList[m_stateList.Count - 1].OnDeactivate(state.GetState());
			}

			m_stateList.SafeAdd(state);

			state.Initialize();
		}

		/// <summary>
		/// ステートを削除
		/// </summary>
		/// <param name="state">削除するステート</param>
		public void Delete(BaseState state)
		{
			// Walks backwards so RemoveAt cannot skip entries. Every occurrence is removed, and no
			// remaining state is reactivated.
			for (int i = (m_stateList.Count - 1); i >= 0; --i)
			{
				if (m_stateList[i] != state)
				{
					continue;
				}

				state.Uninitialize();
				m_stateList.RemoveAt(i);
			}
		}

		/// <summary>
		/// 全てのステートを削除
		/// </summary>
		public void DeleteAll()
		{
			for (int i = 0; i < m_stateList.Count; ++i)
			{
				m_stateList[i].Uninitialize();
			}

			m_stateList.Clear();
		}

		/// <summary>
		/// 現在アクティブのステートを取得
		/// </summary>
		/// <returns>現在のステート(アクティブのステート値)</returns>
		public int GetActiveState()
		{
			if (m_stateList.Count > 0)
			{
				return m_stateList[m_stateList.Count - 1].GetState();
			}

			// An empty stack yields -1.
			return -1;
		}
	}
}
