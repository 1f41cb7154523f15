using UnityEngine;

/// <summary>
/// Base of the screen scripts. Init joins the screen's buttons to it, and the phone's back key on
/// the active screen calls CustomBackButton.
/// </summary>
public class GUIItemsManager : MonoBehaviour 
{
	#region Protected Declarations
	protected ScreenManager _screenManager;
	#endregion
	
	#region Public Methods
	public virtual void OnSelectedEvent(GUIItem item)
	{
	}
	
	public virtual void CustomBackButton ()
	{
	}
	#endregion
	
	#region Protected Methods
	protected void Init()
	{
		// The screen's owner is the ScreenManager, its parent.
		_screenManager = transform.parent.GetComponent<ScreenManager>();
		foreach(Transform child in transform)
		{
			GUIItem item = child.GetComponent<GUIItem>();
			if(item != null)
				item._ItemsManager = this;
		}
	}
	#endregion
	
	#region Private Methods
	void Update()
	{
		// Only the active screen gets Update, so only it answers the back key.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			CustomBackButton();
		}
	}
	#endregion
}
