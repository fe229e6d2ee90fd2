/*
 * Plays camp UI effects at the screen position of a given RectTransform and keeps this object
 * active only while tracked effects remain. PlayEffect reactivates the object and adds each new
 * unit to a tracked list; Update drops units that stopped playing and deactivates the object once
 * the list is empty, which also stops Update until the next PlayEffect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
/// <summary>Ui上に表示するエフェクトをまとめる</summary>
public class UiEffectManager : UiBaseMonoBehaviour {

	List<RenderEffectUnit> m_currentEffectUnitList = new List<RenderEffectUnit>();


	void Update () {
		m_currentEffectUnitList.RemoveAll( x => x.isPlaying == false );
		if( m_currentEffectUnitList.IsNullOrEmpty() )
		{
			gameObject.SetActive(false);
		}
	}



	/// <summary>UIエフェクトを再生する。生成位置はRectTransformの座標で指定する。</summary>
	public RenderEffectUnit PlayEffect( UiEffect _effect, RectTransform _rectTransform, Vector2? _offset=null, Action callbackFinish = null )
	{
		if( _effect == UiEffect.None || _rectTransform == null ) { return null; }

		if( !gameObject.activeSelf )
		{
			gameObject.SetActive(true);
		}
	
		var _effectPath = string.Empty;
		switch( _effect )
		{
		// Effects other than Decide and Heal leave the path empty.
		case UiEffect.Decide :	_effectPath = UiCommon.EFFECT_CAMP_DECIDE;	break;
		case UiEffect.Heal :	_effectPath = UiCommon.EFFECT_CAMP_HEAL;	break;
		default:break;
		}

		var _rootController	= UiManager.instance.GetUiRoot( UiRootType.Back );

		// Projects the target's world position to screen space with the Back root canvas camera,
		// then into this rect's local space, so the effect is placed over the target.
		var worldAnchor     = RectTransformUtility.WorldToScreenPoint( _rootController.rootCanvas.worldCamera, _rectTransform.position );
		var localPoint      = Vector2.zero;
		RectTransformUtility.ScreenPointToLocalPointInRectangle( this.rectTransform, worldAnchor, _rootController.rootCanvas.worldCamera, out localPoint );

		if( _offset.HasValue )
		{
			localPoint.x += _offset.Value.x;
			localPoint.y += _offset.Value.y;
		}

		var _unit =  EffectManager.instance.Play( _effectPath, transform, localPoint, null, null,
			()=>
			{
				callbackFinish.Call();
			});

		m_currentEffectUnitList = m_currentEffectUnitList.SafeAdd( _unit, 64 );

		return _unit;
	}




}
}
