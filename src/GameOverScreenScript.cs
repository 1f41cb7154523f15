/*
 * Runs once as the game over screen opens. It counts game overs in PlayerPrefs, asks for an app
 * rating on every tenth, reports the run's distance as a score and requests a full-screen ad;
 * retry or back reloads scene 0.
 */
using UnityEngine;

public class GameOverScreenScript : GUIItemsManager 
{
	#region Public Declarations
	public GameObject textRotateParent;
	public TextMesh _DistanceTXT;
	#endregion
	
	#region Private Declarations
	private Vector3 textParentPosition;
	private float mfDistance;
	#endregion
	
	#region Public Methods
	void Start()
	{
		Init();
		
		textParentPosition = GameManagerScript.instance._Seat._vCurrentMarkPosition;
		
		// A missing key reads as 0, so the first game over stores 1 and the rating request comes
		// at 10, 20 and so on.
		int check = PlayerPrefs.GetInt("CheckRateIt") + 1;
		PlayerPrefs.SetInt("CheckRateIt", check);
		
		if(check % 10 == 0){
			ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.RateApplication, string.Empty, null);
		}
		
		// The distance is scaled by 100, so the two decimals kept by the manager become whole
		// units.
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Send_Score, string.Empty+GameManagerScript.instance._CurrentDistance*100, null);
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_FullScreen_Ads,string.Empty,null);
		
	}
	
	public override void OnSelectedEvent(GUIItem item)
	{
		
		if(item.name=="RetryButton")
		{
			// Reloading scene 0 rebuilds every object, so the manager's counters and flags start
			// fresh.
			Application.LoadLevel(0);
		}
		
		
	}
	
	public override void CustomBackButton ()
	{
		Application.LoadLevel(0);
	}
	#endregion
	
	#region Private Methods
	void DistanceCalculator()
	{
		if(GameManagerScript.instance._Seat.transform.position.z>0)
		{
			mfDistance = GameManagerScript.instance._Seat.transform.position.z;
		}
		else
			mfDistance=0;
	}
	
	void DisplayDistance()
	{
		_DistanceTXT.text = (int)mfDistance+" METERS";
	}
	#endregion
}
