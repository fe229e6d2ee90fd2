/*
 * Shows a modal progress panel during save, load or delete, with a message picked by MessageType
 * and a gauge the caller drives from 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garveto
{
public class UiSaveProgressWindow : UiBaseWindow
{
    public enum MessageType
    {
        Save,
        Load,
        Delete
    }

	[SerializeField] UiPauseController	m_pauseCtrl;
	[SerializeField] Text				m_txtMessage;
	[SerializeField] UiGaugeController  m_gaugeProgress;

	 public override bool showing
	 {
	 	get{ return gameObject.activeSelf; }
	 }

	 protected override void Awake()
	 {
	 	base.Awake();

		m_pauseCtrl.SetIgnorePauseFlag( PauseFlag.Menu );
	 	SetActive( false );
	 }

	 protected override void Update()
	 {
	 	base.Update();
	 }

	 public void Open(MessageType type)
	 {
		// Ignored while already shown or animating, so repeated calls keep the first message; the
		// gauge restarts at 0 on each open.
		if(showing || animCtrl.playing){ return; }

		SetActive( true );

		switch(type)
		{
		case MessageType.Save:
			m_txtMessage.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0910");
			break;
		case MessageType.Load:
			m_txtMessage.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0911");
			break;
		case MessageType.Delete:
			m_txtMessage.text = SingletonMonoBehaviour<MasterDataManager>.instance.GetStaticTextData("MNU0912");
			break;
		}

        SetSliderValue01(0f);
	 }

     public void Close()
     {
		// Close does nothing while the window is hidden or animating.
		if( ! IsEnableClose() ){ return; }
        SetActive( false );
     }

     public void SetSliderValue01(float value)
     {
        // The 0 to 1 value is scaled to the gauge's 0 to 100 range; for example 0.25 shows 25 of
        // 100.
        m_gaugeProgress.SetValue(value * 100, 100, 0);
     }

    public bool IsEnableClose()
    {
		if(!showing || animCtrl.playing){ return false; }
 
		return true;
    }
}
}
