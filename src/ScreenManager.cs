using UnityEngine;

/// <summary>
/// Owns the screens, its children. LoadScreen shows the screen of that name and hides the others.
/// </summary>
public class ScreenManager : MonoBehaviour 
{
	#region Public Methods
	public void LoadScreen(string screenName)
	{
		foreach(Transform screen in transform)
		{
			screen.gameObject.SetActive(screen.name == screenName);
		}
	}
	#endregion
}
