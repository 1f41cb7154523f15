/*
 * Gameplay screen that only runs the shared GUI setup in Init when it starts.
 */
using UnityEngine;
public class GamePlayScript : GUIItemsManager 
{	
	void Start()
	{
		Init();
	}
}
