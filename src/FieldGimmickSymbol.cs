/*
 * Sets up a crest gimmick from its placement row: it loads the gimmick id, stores the placement
 * id, and starts invalid. Null data changes nothing.
 */
namespace Garveto
{
	/// <summary>
	/// 紋章ギミック
	/// </summary>
	public class FieldGimmickSymbol : FieldGimmick
	{
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="placementData"></param>
		public void Initialize(MstSymbolPlacementData.Param placementData)
		{
			if(placementData == null)
			{
				return;
			}

			Initialize(placementData.m_gimmickId);

			m_placementId	= placementData.m_id;

			//----------------------------
			// 最初からinvalidにしておく(ギミックから起動はしない)

			isInvalid	= true;
		}
	}
}
