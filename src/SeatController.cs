/*
 * Controls the seat hanging from the roller. The first GamePlay frame gives a small push and
 * places marks at the previous landing and the high score. While the pointer is held, the seat is
 * pushed along its forward axis by an amount set by its tilt. Touching ground ends the run once,
 * breaks the spring joint, saves the landing z and marks it. Shake holds it still, and states
 * other than GamePlay, Shake and GameOver reset its pose.
 */
using UnityEngine;

public class SeatController : MonoBehaviour 
{

	public GameObject Mark,HighScoreMark;
	public Transform _TRod;
	private GameObject mgoOldMark,mgoOldHighScoreMark;
	public Vector3 _vCurrentMarkPosition,_vCurrent_HS_MarkPosition;
	private Vector3 mvPreviousMarkPosition,mvPrevious_HS_MarkPosition;
	/// <summary>
	/// Becomes true on the first GamePlay frame and false after game over, so ground contacts
	/// before play or after landing are ignored.
	/// </summary>
	private bool mbOneUpdate;
	public Vector3 _vSeatPosititon,_vNormalVec,_vFinal;
	public Vector3 _vImitialPosSeat;
	private float sensitivity;
	private float mf_HS_ZPosition;
	private int miSoundStatus;

	Vector3 GetNormal (Vector3 a, Vector3 b) 
	{
		return Vector3.Cross (a, b).normalized;
	}
	void Start () 
	{
		Input.multiTouchEnabled = false;
		_vImitialPosSeat = transform.localPosition;
		_vSeatPosititon = transform.position;
		mf_HS_ZPosition = PlayerPrefs.GetFloat("HighScore");
	}
	
	// Update is called once per frame
	void Update () 
	{
		_vSeatPosititon = transform.position;
		_vNormalVec = GameManagerScript.instance._Roller._vRollerPosition;
		GiveInitialForce();

		if(GameManagerScript.instance.eCurrentState==eGameStates.Shake)
		{
			rigidbody.velocity = new Vector3(0,0,0);
		}
		else if(GameManagerScript.instance.eCurrentState==eGameStates.GamePlay)
		{
			if(Input.GetMouseButtonDown(0))
			{
				sensitivity = 0;
			}
			if(Input.GetMouseButton(0))
			{
				// Tilt from vertical sets the push, e.g. 8° gives 10, 20° gives 15, 50° gives 22.5
				// and 70° or more gives 0.
				float angleDeg = Vector3.Angle(transform.up,Vector3.up);
				if(angleDeg < 10f)
				{
					sensitivity = 10f;
				}
				else if(angleDeg < 30f)
				{
					sensitivity = 15f;
				}
				else if(angleDeg < 70f)
				{
					sensitivity = angleDeg* 0.45f;
				}
				else 
				{
					sensitivity = 0f;
				}
				// The right half pushes along -forward and the left half along +forward.
				if(Input.mousePosition.x>Screen.width*0.5f)
				{
					_vFinal = -transform.forward;
					rigidbody.AddForce(sensitivity * _vFinal,ForceMode.Acceleration);
				}
				else
				{
					_vFinal = transform.forward;

					rigidbody.AddForce(sensitivity * _vFinal,ForceMode.Acceleration);
				}
			}
		}
		else if(GameManagerScript.instance.eCurrentState==eGameStates.GameOver)
		{
		}
		else
		{
			transform.localPosition = _vImitialPosSeat;
			transform.localEulerAngles = Vector3.zero;
		}

	}
	void OnCollisionEnter(Collision pColl)
	{
		if(pColl.gameObject.name=="Ground1" || pColl.gameObject.name=="Ground2" || pColl.gameObject.name=="Ground0")
		{

					if(mbOneUpdate)
					{
						GameOverEvent();
					}
		}
	}
	void GameOverEvent()
	{
		GameManagerScript.instance.GameOverEvent();
		// A break force of 0 detaches the spring joint at once, so the seat falls free.
		GetComponent<SpringJoint>().breakForce = 0;
		Destroy(mgoOldMark);
		// GiveInitialForce reads this on the next run to place the previous-landing mark; before
		// any landing it reads 0.
		PlayerPrefs.SetFloat("PreviousPosition",rigidbody.position.z);
		//get current mark position
		_vCurrentMarkPosition = new Vector3(rigidbody.position.x,0,rigidbody.position.z);
		Instantiate(Mark,_vCurrentMarkPosition,transform.rotation);
		mbOneUpdate = false;
	}
	void GiveInitialForce()
	{
		if(GameManagerScript.instance.eCurrentState==eGameStates.GamePlay)
		{
			if(!mbOneUpdate)
			{
				rigidbody.AddForce(0,0,10f);
				mvPreviousMarkPosition = new Vector3(transform.position.x,0,PlayerPrefs.GetFloat("PreviousPosition"));
				mgoOldMark = Instantiate(Mark,mvPreviousMarkPosition,transform.rotation)as GameObject;
				mvPrevious_HS_MarkPosition = new Vector3(transform.position.x,0,mf_HS_ZPosition);
				mgoOldHighScoreMark = Instantiate(HighScoreMark,mvPrevious_HS_MarkPosition,transform.rotation)as GameObject;
				mbOneUpdate = true;
			}
		}
	}

}
