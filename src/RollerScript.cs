/*
 * During GamePlay, holding the pointer on the right half of the screen accelerates the roller
 * along +z and on the left half along -z. In any other state it stops the roller and stores its
 * position at height 0.5 in _vRollerPosition, which the manager uses for the rotating text.
 */
using UnityEngine;

public class RollerScript : MonoBehaviour {

	public Vector3 _vRollerPosition;
	public Vector3 _vInititalPos;
	public GameObject _RollerGO;

	// Use this for initialization
	void Start () 
	{
		_vInititalPos = transform.position;
	}
	
	void FixedUpdate () 
	{
		if(GameManagerScript.instance.eCurrentState==eGameStates.GamePlay)
		{
		if(Input.GetMouseButton(0))
		{
			if(Input.mousePosition.x>Screen.width*0.5f)
			{
				// ForceMode.Acceleration ignores mass, so this is a fixed 30 units per second
				// squared while held.
				rigidbody.AddForce(0,0,30,ForceMode.Acceleration);
			}
			else
			{
				rigidbody.AddForce(0,0,-30,ForceMode.Acceleration);
			}
		}
		}
		else
		{
			gameObject.rigidbody.velocity = new Vector3(0,0,0);
			_vRollerPosition = new Vector3(transform.position.x,0.5f,transform.position.z);
			_RollerGO.transform.localPosition = _vRollerPosition;
		}
	}
}
