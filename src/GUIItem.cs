using UnityEngine;

/// <summary>
/// A button of a screen; the screens test it by its name. A tap on it calls its screen's
/// OnSelectedEvent.
/// </summary>
public class GUIItem : MonoBehaviour 
{
	#region Public Declarations
	public GUIItemsManager _ItemsManager;
	#endregion
	
	#region Private Methods
	void OnMouseUp()
	{
		_ItemsManager.OnSelectedEvent(this);
	}
	#endregion
}
