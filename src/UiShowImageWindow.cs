/*
 * Shows a single image that fades in and out through a CanvasGroup. The two Open overloads differ
 * only in layout, either stretched over the parent or of a fixed size at one anchor point, and
 * both go through WindowOpen, which optionally swaps the sprite, activates the window and starts
 * the fade-in. Close fades out, deactivates the window and asks UiManager to delete it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
public class UiShowImageWindow : UiBaseWindow
{
    [SerializeField]    private Image m_image         = null;		// イメージ表示ウィドゥ
    [SerializeField]    private CanvasGroup m_canvasGroup   = null;	// キャンバスグループ


	// 表示状態取得
	public override bool showing
	{
		get { return gameObject.activeSelf; }
	}

	// アウェイク時に一度だけ実行
	protected override void Awake()
	{
		base.Awake();

		SetActive(false);
	}

	/// <summary>開く処理</summary>
	public void Open(string textureName, float fadeTime = 1.0f, ResourcesLoadCategory loadCategory = ResourcesLoadCategory.Menu)
	{
		if(showing || (animCtrl != null && animCtrl.playing)){ return; }

		SetAnchor();

		WindowOpen(textureName, fadeTime, loadCategory);
	}
	/// <summary>大きさを変えて開く</summary>
	public void Open(string textureName, Vector2 size, Vector2 anchor, float fadeTime = 1.0f, ResourcesLoadCategory loadCategory = ResourcesLoadCategory.Menu)
	{
		if(showing || (animCtrl != null && animCtrl.playing)){ return; }

		SetAnchor(size, anchor);

		WindowOpen(textureName, fadeTime, loadCategory);
	}

	private void WindowOpen (string textureName, float fadeTime, ResourcesLoadCategory loadCategory)
	{
		// With an empty name the previously assigned sprite is kept.
		if(!textureName.IsNullOrEmpty())
		{
			m_image.sprite = UiManager.instance.GetSprite(textureName, loadCategory);
		}
		
		SetActive(true);

		StartCoroutine(OpenFade(fadeTime));
	}

	/// <summary>閉じる処理</summary>
	public void Close(float fadeTime = 1.0f)
	{
		if(!showing || (animCtrl != null && animCtrl.playing)){ return; }

		StartCoroutine(CloseFade(fadeTime));
	}

	IEnumerator OpenFade(float fadeTime)
	{
		float time = 0;

		// Alpha rises with elapsed time over fadeTime and the exit check comes after the yield, so
		// at least one frame passes; with fadeTime 1 and steps of 0.25, alpha goes 0.25, 0.5,
		// 0.75, 1.0, then the loop ends and alpha is set to exactly 1.
		while(true)
		{
			time += GameManager.instance.deltaTime;

			// フェードのアルファ値を設定
			m_canvasGroup.alpha = time / fadeTime;

			yield return 0;

			if(time >= fadeTime){ break; }
		}

		// フェードのアルファ値を設定
		m_canvasGroup.alpha = 1.0f;
	}

	IEnumerator CloseFade(float fadeTime)
	{
		float time = 0;

		// Mirrors the fade-in from 1 down to 0, then hides the window and has UiManager delete it.
		while(true)
		{
			time += GameManager.instance.deltaTime;

			// フェードのアルファ値を設定
			m_canvasGroup.alpha = 1.0f - time / fadeTime;

			yield return 0;

			if(time >= fadeTime){ break; }
		}

		// フェードのアルファ値を設定
		m_canvasGroup.alpha = 0;

		SetActive(false);
		UiManager.instance.DeleteShowImageWindow();
	}

	/// <summary>画面全体に広げる</summary>
	private void SetAnchor()
	{
		// RectTransform を設定
		m_image.rectTransform.anchorMin = Vector2.zero;
		m_image.rectTransform.anchorMax = Vector2.one;
		m_image.rectTransform.offsetMax = Vector2.zero;
		m_image.rectTransform.offsetMin = Vector2.zero;
	}

	private void SetAnchor (Vector2 size, Vector2 anchor)
	{
		// RectTransform を設定
		m_image.rectTransform.anchorMin = anchor;
		// With both anchors at one point, sizeDelta equals the image's actual width and height.
		m_image.rectTransform.anchorMax = anchor;
		m_image.rectTransform.sizeDelta = size;

	}
}
}
