// The start: does the engine's part and no more. It builds scene 0 in code, as loading the scene
// does on the phone, and runs frames from typed commands, one a line (see README.md).
using System.Reflection;
using UnityEngine;
using static System.Console;

public static class Program
{
	public static void Main()
	{
		Start();
		string line;
		while (!Engine.quitAsked && (line = ReadLine()) != null)
			Do(line);
	}

	/// <summary>Registers scene 0 and launches it with one frame.</summary>
	public static void Start()
	{
		Engine.quitAsked = false;
		Engine.Levels[0] = BuildScene0;
		Application.LoadLevel(0);
		Engine.Frame();
	}

	public static void Do(string line)
	{
		string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		string command = words.Length > 0 ? words[0] : "";
		int count = 0;
		bool counted = words.Length > 1 && int.TryParse(words[words.Length - 1], out count);
		if ((command == "tap" || command == "hit") && words.Length == 2)
		{
			GameObject target = GameObject.Find(words[1]);
			if (target == null)
			{
				WriteLine("no active object named " + words[1]);
				return;
			}
			if (command == "tap")
			{
				target.SendMessage("OnMouseDown");
				target.SendMessage("OnMouseUp");
			}
			else
				GameObject.Find("Seat").SendMessage("OnCollisionEnter", new Collision { gameObject = target });
			Frames(1);
		}
		else if (command == "hold" && counted && words.Length == 3 && (words[1] == "left" || words[1] == "right"))
		{
			Input.mousePosition = new Vector3(Screen.width * (words[1] == "right" ? 0.75f : 0.25f), 0, 0);
			Input.pointerHeld = true;
			Frames(count);
			Input.pointerHeld = false;
		}
		else if (command == "wait" && counted && words.Length == 2)
			Frames(count);
		else if (command == "back" && words.Length == 1)
		{
			Input.backKeyDown = true;
			Frames(1);
		}
		else if (command == "show" && words.Length == 1)
			Show();
		else
			WriteLine("unknown command: " + line);
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.quitAsked; i++)
			Engine.Frame();
	}

	static void Show()
	{
		string screen = "";
		foreach (Transform child in GameObject.Find("Screens").transform)
			if (child.gameObject.activeSelf) screen = child.name;
		WriteLine("state " + GameObject.Find("GameManager").GetComponent<GameManagerScript>().eCurrentState + ", screen " + screen
			+ ", seat z " + GameObject.Find("Seat").transform.position.z.ToString("0.00")
			+ ", roller z " + GameObject.Find("Roller").transform.position.z.ToString("0.00"));
		foreach (TextMesh text in Object.FindObjectsOfType<TextMesh>())
			WriteLine(text.name + ": " + text.text?.Replace("\n", " "));
	}

	/// <summary>Scene 0, as loading it on the phone creates it and sets the fields that the scripts read.</summary>
	public static void BuildScene0()
	{
		GameObject roller = Make("Roller", null, 0, 0.5f, 0);
		GameObject rod = Make("Rod", roller, 0, 1, 0);
		GameObject seat = Make("Seat", roller, 0, 2, 0);
		GameObject camera = Make("Main Camera", null, 0, 3, -8);
		GameObject screens = Make("Screens", camera, 0, 0, 5);

		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		CameraFollow follow = camera.AddComponent<CameraFollow>();
		follow._Target = seat.transform;

		roller.AddComponent<Rigidbody>();
		RollerScript rollerScript = roller.AddComponent<RollerScript>();
		rollerScript._RollerGO = Make("RollerGround", null);
		rod.AddComponent<Rigidbody>().isKinematic = true;
		rod.AddComponent<Collider>().enabled = false;
		seat.AddComponent<Rigidbody>();
		seat.AddComponent<Collider>();
		seat.AddComponent<SpringJoint>();
		SeatController seatController = seat.AddComponent<SeatController>();
		seatController.Mark = Make("Mark", null);
		seatController.HighScoreMark = Make("HighScoreMark", null);
		seatController.Mark.SetActive(false);
		seatController.HighScoreMark.SetActive(false);
		seatController._TRod = rod.transform;

		PlatformHandler platforms = Make("Platforms", null).AddComponent<PlatformHandler>();
		Transform[] grounds = { Make("Ground0", platforms.gameObject).transform, Make("Ground1", platforms.gameObject, 0, 0, 10).transform, Make("Ground2", platforms.gameObject, 0, 0, 20).transform };
		typeof(PlatformHandler).GetField("_Platform", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(platforms, grounds);
		typeof(PlatformHandler).GetField("_Player", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(platforms, seat.transform);

		ScreenManager screenManager = screens.AddComponent<ScreenManager>();
		MakeScreen<StartScreenScriptScript>("StartScreen", screens, "StartButton", "SettingsButton");
		GamePlayScript gamePlay = MakeScreen<GamePlayScript>("GamePlayScreen", screens);
		SettingsScreenScript settings = MakeScreen<SettingsScreenScript>("SettingsScreen", screens, "BackButton", "Sound_In", "Sound_Out", "ShareButton", "LeaderBoardButton", "RemoveADSButton", "RestoreButton");
		settings._AdsButton = settings.transform.Find("RemoveADSButton").gameObject;
		settings._RestoreInAppButton = settings.transform.Find("RestoreButton").gameObject;
		settings._RestoreInAppText = Text("RestoreText", settings.gameObject, "RESTORE PURCHASE").gameObject;
		GameOverScreenScript gameOver = MakeScreen<GameOverScreenScript>("GameOverScreen", screens, "RetryButton");
		gameOver.textRotateParent = Make("RotatingText", gameOver.gameObject);

		GameObject shatter = Make("Shatter", gameOver.gameObject);
		Vector3[] vertices = new Vector3[22];
		int[] triangles = new int[60];
		for (int i = 0; i < vertices.Length; i++) vertices[i] = new Vector3(i * 0.1f, i % 2 * 0.1f, 0);
		for (int i = 0; i < triangles.Length; i++) triangles[i] = i / 3 + i % 3;
		shatter.AddComponent<MeshFilter>().mesh = new Mesh { vertices = vertices, normals = new Vector3[22], uv = new Vector2[22], triangles = triangles };
		shatter.AddComponent<MeshRenderer>().material = new Material();
		shatter.AddComponent<SplitMeshIntoTriangles>()._PositionToCreate = seat.transform;

		GameManagerScript game = Make("GameManager", null).AddComponent<GameManagerScript>();
		game.sMainScreenManager = screenManager;
		game._Roller = rollerScript;
		game._Seat = seatController;
		game._CameraFollow = follow;
		game._Text_Distance = Text("Text_Distance", gamePlay.gameObject);
		game._Text_Attempts = Text("Text_Attempts", gamePlay.gameObject);
		game._Text_Time = Text("Text_Time", gameOver.gameObject);
		game._Text_TotalTime = Text("Text_TotalTime", gameOver.gameObject);
		game._Text_TotalDistance = Text("Text_TotalDistance", gameOver.gameObject);
		game._Text_HighScore = Text("Text_HighScore", gameOver.gameObject);
		game._Text_Max_Distance = Text("Text_Max_Distance", null);
		game._MainCamera = camera.GetComponent<Camera>();
		game._goRotating3dText = gameOver.textRotateParent;
		game._goRod = rod;
		game._SeatObj = seat;
		game._Crash = new AudioClip { name = "Crash" };
		game._GameTune = new AudioClip { name = "GameTune" };
	}

	static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent?.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static TextMesh Text(string name, GameObject parent, string text = null)
	{
		TextMesh mesh = Make(name, parent).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	static T MakeScreen<T>(string name, GameObject parent, params string[] buttons) where T : GUIItemsManager, new()
	{
		GameObject screen = Make(name, parent);
		foreach (string button in buttons)
			Make(button, screen).AddComponent<GUIItem>();
		screen.SetActive(name == "StartScreen");
		return screen.AddComponent<T>();
	}
}
