/*
 * Shows or hides a loading window by toggling its active state; Awake starts it hidden and Update
 * adds nothing to the base behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
	public class UiLoadingWindow : UiBaseWindow
	{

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
			// There is no animation or guard, so Open and Close take effect at once and can be
			// repeated.
			SetActive( true );
		}
		//--------------------------------------------------------------------------------
		public void Close()
		{
			SetActive( false );
		}

	}
}
