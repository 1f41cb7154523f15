/*
 * Keeps a ring of platforms under the player by leapfrogging them. The spacing is the z gap
 * between the first two, and miCurrIndex marks the current platform, starting at 1. Moving a full
 * spacing past it sends the platform behind to one spacing beyond its forward neighbour, and
 * moving back does the reverse.
 */
using UnityEngine;

public class PlatformHandler : MonoBehaviour {

	[SerializeField]
	private Transform[] _Platform = null;
	[SerializeField]
	private Transform _Player = null;

	private float mfDiff;
	private int miSwitchPlatformIndex, miCurrIndex = 1, miNeighbourIndex;
	private Vector3 mvSetPos = Vector3.zero;

	// Use this for initialization
	void Start () 
	{
		if(_Platform.Length>=2)
		{
			mfDiff = (_Platform[1].position.z-_Platform[0].position.z);
		}
		else
		{
			Debug.Log("PlatForm Length is lessthan two");	
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Example with platforms at z 0, 10, 20 and current index 1: at z 20, platform 0 moves to
		// 20+10 = 30 and index 2 becomes current.
		if(_Player.position.z >= (_Platform[miCurrIndex].position.z + mfDiff))
		{
			// Indices wrap both ways, so the array is treated as a cycle ordered by z.
			miSwitchPlatformIndex =  (((miCurrIndex - 1) < 0)? _Platform.Length - 1 : miCurrIndex - 1);
			mvSetPos = _Platform[miSwitchPlatformIndex].position;
			miNeighbourIndex = (((miSwitchPlatformIndex - 1) < 0)? _Platform.Length - 1 : miSwitchPlatformIndex - 1);
			mvSetPos.z = _Platform[miNeighbourIndex].position.z + mfDiff;
			miCurrIndex = ((miCurrIndex + 1)>= _Platform.Length)? 0 : miCurrIndex + 1;
			_Platform[miSwitchPlatformIndex].position = mvSetPos;
			Debug.Log("aee");
		}
		else if(_Player.position.z <= (_Platform[miCurrIndex].position.z - mfDiff))
		{
			miSwitchPlatformIndex = ((miCurrIndex + 1)>= _Platform.Length )? 0 : miCurrIndex + 1;
			mvSetPos = _Platform[miSwitchPlatformIndex].position;
			miNeighbourIndex = ((miSwitchPlatformIndex + 1)>= _Platform.Length)? 0 : miSwitchPlatformIndex + 1;
			mvSetPos.z = _Platform[miNeighbourIndex].position.z - mfDiff;
			miCurrIndex =  ((miCurrIndex - 1) < 0)? _Platform.Length - 1 : miCurrIndex - 1;
			_Platform[miSwitchPlatformIndex].position = mvSetPos;
		}

	}
}
