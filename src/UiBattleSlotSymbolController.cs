/*
 * Shows one slot symbol and fades it according to its vertical position. Every frame, Update sets
 * the top and bottom alpha and a vertical gradient offset on each GradientAlpha. SetSymbolParam
 * stores the param that the reel later reads and assigns the image and text.
 */
using UnityEngine;
using UnityEngine.UI;
using UiEffect;
using Garveto;

namespace Garveto
{
	/// <summary>
	/// スロットシンボルのコントローラ
	/// </summary>
	public class UiBattleSlotSymbolController : UiBaseMonoBehaviour
	{
		[SerializeField]
		private Image m_imgSymbol = null;

		[SerializeField]
		private Text m_txtSymbol = null;

		[SerializeField]
		private GradientAlpha[] m_gradientAlphas = null;

		private MstOriginalCommand0702Data.Param m_symbolParam = null;

		/// <summary>引いたシンボルパラメータ</summary>
		public MstOriginalCommand0702Data.Param symbolParam { get { return m_symbolParam; } }

		/// <summary>
		/// 更新時に通る
		/// </summary>
		private void Update()
		{
			float alphaTop = 1f;
			float alphaBottom = 1f;

			float gradientValue = 0f;

			float posY = rectTransform.localPosition.y;
			// Above center the top edge is transparent; below center the bottom edge is.
			// Mathf.Lerp clamps its input, so above center the offset runs from -1 at Y 0 to 1 at
			// Y 160 or higher, and Y 80 gives 0. Below center it runs from 1 just under 0 to -1 at
			// Y -160.
			if (posY >= 0f)
			{
				alphaTop = 0f;
				alphaBottom = 1f;
				gradientValue = Mathf.Lerp(-1f, 1f, posY / 160f);
			}
			else
			{
				alphaTop = 1f;
				alphaBottom = 0f;
				gradientValue = Mathf.Lerp(1f, -1f, posY / -160f);
			}

			for(int i = 0; i < m_gradientAlphas.Length; i++)
			{
				m_gradientAlphas[i].alphaTop = alphaTop;
				m_gradientAlphas[i].alphaBottom = alphaBottom;
				m_gradientAlphas[i].gradientOffsetVertical = gradientValue; 
			}
		}

		public void SetSymbolParam(MstOriginalCommand0702Data.Param symbolParam, Sprite sprSymbol, string textSymbol)
		{
			// The param is kept for the reel's recycling lookup and for stoppedSymbolParam. The
			// text is null for non-plain symbols.
			m_symbolParam = symbolParam;
			m_imgSymbol.sprite = sprSymbol;
			m_txtSymbol.text = textSymbol;

		}
	}
}
