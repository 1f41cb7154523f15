/*
 * Handles the settings screen buttons. Back returns to the start screen with state None. The sound
 * buttons save SoundStatus 0 (on) or 1 (off) and make the manager reapply it. Share, leaderboard,
 * remove-ads and restore send requests to the external handler. A successful purchase callback
 * hides the ad buttons and saves Ads as 1, which Start checks so they stay hidden.
 */
using UnityEngine;

public class SettingsScreenScript : GUIItemsManager 
{
	#region Public Declarations
	public GameObject _AdsButton;
	public GameObject _RestoreInAppText, _RestoreInAppButton;
    #endregion
    
    #region Private Declarations
    private bool mbSoundStatus =true;
    #endregion
    
    #region Public Methods
    
	void Start()
	{
		Init();
		if(PlayerPrefs.GetInt("Ads")==1)
		{
			_AdsButton.SetActive(false);
			_RestoreInAppText.SetActive(false);
			_RestoreInAppButton.SetActive(false);
		}
	}
	
	/// <summary>
	/// Behaves the same as the BackButton branch in OnSelectedEvent.
	/// </summary>
	public override void CustomBackButton ()
	{
		GameManagerScript.instance.eCurrentState = eGameStates.None;
		_screenManager.LoadScreen("StartScreen");
	}
	
	public override void OnSelectedEvent(GUIItem item)
	{
		if(item.name=="BackButton")
		{
			GameManagerScript.instance.eCurrentState = eGameStates.None;
			_screenManager.LoadScreen("StartScreen");
		}
		if(item.name=="Sound_In")
		{
			PlayerPrefs.SetInt("SoundStatus",0);
			// The value is saved first, because CheckAudioStatus reads it back from PlayerPrefs.
			GameManagerScript.instance.CheckAudioStatus();
			print ("ss0");
		}
		if(item.name=="Sound_Out")
		{
			PlayerPrefs.SetInt("SoundStatus",1);
			GameManagerScript.instance.CheckAudioStatus();
			print ("ss1");
			
		}
        if(item.name=="ShareButton")
        {
              ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ShareScore,string.Empty+PlayerPrefs.GetFloat("HighScore"),null);          
        }
        if(item.name=="LeaderBoardButton")
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Score,string.Empty,null);     
            
        }
        if(item.name=="RemoveADSButton")
        {
            // Both requests pass InAppPurchase as the callback that receives the result status.
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppNonConsumable,"1",InAppPurchase);            
        }
        else if(item.name=="RestoreButton")
        {
            ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.InAppNonConsumable,"10",InAppPurchase);            
        }
	}
	
	public void InAppPurchase(eEXTERNAL_REQ_TYPE reqType, string requestedId, string receivedStatus)
    {
		// Only the exact status "true" hides the buttons; any other value leaves them shown.
		if(receivedStatus == "true"){
			_AdsButton.SetActive(false);
			_RestoreInAppText.SetActive(false);
			_RestoreInAppButton.SetActive(false);
			PlayerPrefs.SetInt("Ads",1);
		}
    }
    #endregion
}
