/*
 * Start screen: Start enters GamePlay, loads the gameplay screen and restarts the manager's timer;
 * Settings enters the Settings state; back asks the external handler to quit the application.
 */
using UnityEngine;

public class StartScreenScriptScript : GUIItemsManager
{
	#region Public Methods
	
	void Start()
	{
		Init();
	}
	
	
	public override void OnSelectedEvent(GUIItem item)
	{
		if(item.name=="StartButton")
		{
			GameManagerScript.instance.eCurrentState = eGameStates.GamePlay;
			_screenManager.LoadScreen("GamePlayScreen");
			// Resetting the start time here makes CalculateTime measure from the press instead of
			// from scene load.
			GameManagerScript.instance.SetTime();
		}
		if(item.name=="SettingsButton")
		{
			GameManagerScript.instance.eCurrentState = eGameStates.Settings;
			_screenManager.LoadScreen("SettingsScreen");
			Debug.Log("LoadSettingsScreen");
		}
	}
	
	public override void CustomBackButton ()
	{
		Debug.Log("Quit");
        ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.ApplicationQuit,string.Empty,null);
	}
	#endregion
	
}
