using UnityEngine;

/// <summary>
/// Follows the target (the seat) along z, keeping the start offset. DoShake jolts the camera by a
/// small random offset for that frame.
/// </summary>
public class CameraFollow : MonoBehaviour 
{
	#region Public Declarations
	public Transform _Target;
	#endregion
	
	#region Private Declarations
	private Vector3 mvStartPosition, mvShake;
	private float mfOffsetZ;
	#endregion
	
	#region Public Methods
	public void DoShake()
	{
		mvShake = new Vector3(Random.Range(-0.2f,0.2f),Random.Range(-0.2f,0.2f),0);
	}
	#endregion
	
	#region Private Methods
	void Start()
	{
		mvStartPosition = transform.position;
		mfOffsetZ = mvStartPosition.z-_Target.position.z;
	}
	
	void LateUpdate()
	{
		transform.position = new Vector3(mvStartPosition.x,mvStartPosition.y,_Target.position.z+mfOffsetZ)+mvShake;
		mvShake = Vector3.zero;
	}
	#endregion
}
