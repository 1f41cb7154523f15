/*
 * Runs each play session as a state machine: Update dispatches on eCurrentState, which other
 * scripts set (the start screen sets GamePlay, and GameOverEvent sets Shake), and Shake hands over
 * to GameOver by itself. In GamePlay it counts the attempt, derives distance from the seat's z,
 * shows it and measures time; in Shake it shakes the camera, drops rod and seat, stores a record
 * and adds totals; in GameOver it shows results. Attempts, totals, high score and the sound choice
 * persist in PlayerPrefs. The flags mbOneUpdate and mbOneUpdate1 make once-per-run steps fire a
 * single time.
 */
using UnityEngine;

/// <summary>
/// HighScore has no case in Update, so in that state the switch does nothing.
/// </summary>
public enum eGameStates
{
	None = 0,
	GamePlay = 1,
	GameOver,
	HighScore,
	Settings,
	Shake
}

public class GameManagerScript : MonoBehaviour {
	public eGameStates eCurrentState;
	public static GameManagerScript instance;
	public ScreenManager  sMainScreenManager;
	public RollerScript _Roller;
	public SeatController _Seat;
	public CameraFollow _CameraFollow;
	public TextMesh _Text_Distance;
	public TextMesh _Text_Attempts;
	public TextMesh _Text_TotalDistance;
	public TextMesh _Text_Time;
	public TextMesh _Text_TotalTime;
	public TextMesh _Text_HighScore;
	public TextMesh _Text_Max_Distance;
	public Camera _MainCamera;
	public GameObject _goRotating3dText;
	public GameObject _goRod;
	public GameObject _SeatObj;
	public AudioClip _Crash;
	public AudioClip _GameTune;

	/// <summary>
	/// mbOneUpdate1 alternates: CalculateAttempts clears it on the first GamePlay frame and
	/// MakeRodFall sets it on the first Shake frame, so each happens once per run.
	/// </summary>
	private bool mbOneUpdate1=true,mbOneUpdate2=true;
	private float mfDistance,mfTimeAwake,mfTotalTime,mfTotalDistance,mfPrev_High,mfSeconds,mfTemp1,mfTemp2,mfTemp3,mfTemp4;
	private int count,miAttempts,miSoundStatus;
	private bool mbOneUpdate;
	private Vector3 TextPosition,mvMaxDistancePosition;
	public bool _bStartTimer;
	public float _CurrentDistance
	{
		get { return mfDistance; }
		set { mfDistance = value; }
	}
	void Awake()
	{
		// A missing SoundStatus key reads as 0, so music plays by default; values other than 0 or
		// 1 leave the audio as it is.
		Application.targetFrameRate = 50;
		instance = this;
		ExternalInterfaceHandler.Instance.SendRequest(eEXTERNAL_REQ_TYPE.Show_Banner_Top_Ads,string.Empty,null);
		mfTimeAwake=Time.time;
		TextPosition = _Seat.transform.position;
		// The high score label stands at x 4 with its z equal to the saved best distance, so it
		// marks that spot on the track.
		mvMaxDistancePosition = new Vector3(4f,0,PlayerPrefs.GetFloat("HighScore"));
		_Text_Max_Distance.transform.position = mvMaxDistancePosition;
		miAttempts = PlayerPrefs.GetInt("NumberOfAttempts");
		mfTotalTime = PlayerPrefs.GetFloat("TotalTime");
		mfTotalDistance = PlayerPrefs.GetFloat("TotalDistance");
		miSoundStatus = PlayerPrefs.GetInt("SoundStatus");
		if(miSoundStatus==0)
		{
			print("PlaySound");
			_MainCamera.audio.mute = false;
			_MainCamera.audio.clip  =_GameTune;
			_MainCamera.audio.Play();
		}
		else if(miSoundStatus==1)
		{
			_MainCamera.audio.mute = true;
			print("Dont play Sound");
		}
		
	}

	// Update is called once per frame
	void Update () 
	{
		switch(eCurrentState)
		{
		case eGameStates.None:
			break;
		case eGameStates.GamePlay:
			CalculateAttempts();
			DistanceCalculator();
			DisplayDistance();
			MoveText();
			CalculateTime();
			break;
		case eGameStates.Shake:
			ShakeCamera();
			MakeRodFall();
			HighScoreCalculator();
			CalculateTotalTime();
			break;
		case eGameStates.GameOver:
			_bStartTimer = false;
			Rotate3dText();
			DisplayTime();
			DisplayScores();
			break;
		case eGameStates.Settings:
			break;
		}
	}

	/// <summary>
	/// Distance is the seat's z clamped at 0 and rounded to two decimals, e.g. 3.4567 gives 346
	/// hundredths, remainder 46, so (346-46)/100 + 0.46 = 3.46.
	/// </summary>
	void DistanceCalculator()
	{
		if(_Seat.transform.position.z>0)
		{
			mfDistance = _Seat.transform.position.z;
		}
		else
			mfDistance=0;

		mfTemp3 = mfDistance*100;
		mfTemp3  = Mathf.Round(mfTemp3);
		mfTemp3 = mfTemp3%100;
		mfTemp4 = mfTemp3/100;
		mfDistance = (Mathf.Round(mfDistance*100)-mfTemp3)/100;
		mfDistance = mfDistance+mfTemp4;
	}

	void DisplayDistance()
	{
		_Text_Distance.text = mfDistance+" METERS";
		_Text_Max_Distance.text = "HIGHSCORE";
		_Text_Attempts.text = "NUMBER OF ATTEMPTS\n"+(miAttempts);
	}
	/// <summary>
	/// Each Shake frame adds to count. On the thirtieth frame mbOneUpdate becomes true and the
	/// state becomes GameOver, and CalculateTotalTime in that same Update pass uses the flag.
	/// </summary>
	void ShakeCamera()
	{
		count++;
		if(!mbOneUpdate)
			_CameraFollow.DoShake();
		if(count>=30)
		{
			mbOneUpdate = true;
			eCurrentState = eGameStates.GameOver;
		}
	}
	void MoveText()
	{
		_Text_Distance.transform.position = new Vector3(_Text_Distance.transform.position.x,1,_Seat.transform.position.z);
	}
	

	void Rotate3dText()
	{
		_goRotating3dText.transform.position =_Roller._vRollerPosition;
	}
	/// <summary>
	/// Same two-decimal rounding as DistanceCalculator, applied to seconds since SetTime or Awake,
	/// e.g. 12.347 gives 1235 hundredths and 12.35.
	/// </summary>
	public void CalculateTime()
	{
		mfSeconds = Time.time-mfTimeAwake;
		mfTemp1 = mfSeconds*100;
		mfTemp1  = Mathf.Round(mfTemp1);
		mfTemp1 = mfTemp1%100;
		mfTemp2 = mfTemp1/100;
		mfSeconds = (Mathf.Round(mfSeconds*100)-mfTemp1)/100;
		mfSeconds = mfSeconds+mfTemp2;
	}
	void DisplayTime()
	{
		_Text_Time.text="TIME SPENT \n"+(mfSeconds)+" secs";
		_Text_TotalTime.text = "TOTAL TIME SPENT ON WHEEL\n"+(mfTotalTime)+" secs";
		_Text_TotalDistance.text = "TOTAL DISTANCE TRAVELLED\n"+(mfTotalDistance)+" METERS";
	}
	void DisplayScores()
	{
		_Text_HighScore.text = "MAXIMUM DISTANCE TRAVELLED\n"+mfPrev_High+"METERS";

	}
	void HighScoreCalculator()
	{
		// This re-reads the saved best every Shake frame, so once a record is stored, later frames
		// put the new value into mfPrev_High, which DisplayScores then shows.
		mfPrev_High = PlayerPrefs.GetFloat("HighScore");
		if(mfDistance>mfPrev_High)
		{
			PlayerPrefs.SetFloat("HighScore",mfDistance);
			_Text_HighScore.text = "HighScore : "+mfDistance;
		}
		else
		{

		}
	}
	void CalculateTotalTime()
	{
		// mfSeconds and mfDistance stop changing once GamePlay ends, so the totals gain this run's
		// final values once.
		if(mbOneUpdate)
		{
			mfTotalTime =mfTotalTime+mfSeconds;
			mfTotalDistance += mfDistance;
			PlayerPrefs.SetFloat("TotalTime",mfTotalTime);
			PlayerPrefs.SetFloat("TotalDistance",mfTotalDistance);
			mbOneUpdate = false;
		}
	}

	void  MakeRodFall()
	{
		if(!mbOneUpdate1)
		{
			_goRod.rigidbody.isKinematic = false;
			_goRod.collider.enabled = true;

			_SeatObj.rigidbody.isKinematic = false;
			_SeatObj.rigidbody.velocity =new Vector3(0,10,0);
			_SeatObj.collider.enabled = true;
			mbOneUpdate1 = true;
		}

	}

	void CalculateAttempts()
	{
		if(mbOneUpdate1)
		{
			miAttempts++;
			PlayerPrefs.SetInt("NumberOfAttempts",miAttempts);
			mbOneUpdate1 = false;
		}
	}
	public void CheckAudioStatus()
	{
		miSoundStatus = PlayerPrefs.GetInt("SoundStatus");
		if(miSoundStatus==0)
		{
			print("PlaySound");
			_MainCamera.audio.mute = false;
			_MainCamera.audio.clip  =_GameTune;
			_MainCamera.audio.Play();
		}
		else if(miSoundStatus==1)
		{
			_MainCamera.audio.mute = true;
			print("Dont play Sound");
		}

	}
	public void SetTime()
	{
		mfTimeAwake=Time.time;
	}
	public void GameStartEvent()
	{
		
	}
	/// <summary>
	/// Called by the seat on ground contact; a crash sound plays only when SoundStatus is 0.
	/// </summary>
	public void GameOverEvent()
	{
		miSoundStatus = PlayerPrefs.GetInt("SoundStatus");
		if(miSoundStatus==0)
		{
		_MainCamera.audio.clip  =_Crash;
		_MainCamera.audio.PlayOneShot(_Crash);
		}
		eCurrentState = eGameStates.Shake;
		sMainScreenManager.LoadScreen("GameOverScreen");
	}



}
