/*
 * Draws one row of a scrolling list of reserve party members: face, name, current HP and current
 * MP, read by row index from BattleManager's sub player list. Update reapplies the stored index
 * every frame. Rows with a negative index or one past the end of the list hide their first select
 * UI. Redrawing happens only when the character id at that index changes, and Clear forgets both
 * the index and the id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using static Garveto.ExcelDefine;

namespace Garveto
{
	public class UiBattleMemberChangeItem : UiInfiniteScrollItemBase
	{
		[SerializeField] private Image m_imgFaceIcon	= null;
		[SerializeField] private Text m_txtName			= null;
		[SerializeField] private Text m_txtHp			= null;
		[SerializeField] private Text m_txtMp			= null;

		private UiBattleWindow m_battleWindow	= null;

		private int m_itemIndex	= 0;
		private string m_characterId = null;

		/// <summary>
		/// Looked up from UiManager on first use, then cached.
		/// </summary>
		private UiBattleWindow battleWindow
		{
			get
			{
				if( m_battleWindow == null )
				{
					m_battleWindow = SingletonMonoBehaviour<UiManager>.instance.uiBattleWindow;
				}

				return m_battleWindow;
			}
		}
		public string characterId
		{
			get{ return m_characterId; }
		}


// メソッド //
		protected override void Awake()
		{
			base.Awake();
		}

		private void Update()
		{
			UpdateItem( m_itemIndex );
		}

		public override void UpdateItem( int itemIndex )
		{
			m_itemIndex = itemIndex;

			if( itemIndex < 0 )
			{
				m_selectUis[ 0 ].gameObject.SetActive( false );
				return;
			}

			List<PlayerParameter> subPlayerParamList = SingletonMonoBehaviour<BattleManager>.instance.subPlayerParamList;
			if( subPlayerParamList.IsNullOrEmpty() || itemIndex >= subPlayerParamList.Count )
			{
				m_selectUis[ 0 ].gameObject.SetActive( false );
				return;
			}


			// 情報ロード
			PlayerParameter subPlayerParam = subPlayerParamList[ itemIndex ];
			// The same character as last time skips the redraw and only keeps the row visible.
			if( m_characterId == subPlayerParam.characterId ){ m_selectUis[ 0 ].gameObject.SetActive( true ); return; }
			m_characterId = subPlayerParam.characterId;

			battleWindow.SetFaceSprite( m_imgFaceIcon, subPlayerParam.characterId );
			m_txtName.text = subPlayerParam.name;
			m_txtHp.text = subPlayerParam.nowHitPoint.ToString();
			m_txtMp.text = subPlayerParam.nowMagicPoint.ToString();
			m_selectUis[ 0 ].gameObject.SetActive( true );
		}

		public void Clear()
		{
			// With -1 the per-frame update hides the row until a new index is assigned.
			m_itemIndex = -1;
			m_characterId = null;

			if( !m_selectUis.IsNullOrEmpty() )
			{
				for( int i = 0; i < m_selectUis.Length; i++ )
				{
					if( m_selectUis[ i ] != null )
					{
						m_selectUis[ i ].UpdateGoSelectUi();
					}
				}
			}
		}
	}
}
