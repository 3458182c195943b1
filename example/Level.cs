// The host: does the scene's and the engine's part. It builds the level, wires the scripts' public fields
// as the scene does, and runs one frame after each typed command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

public class Level
{
	/// <summary>
	/// Kept as fields so that Show and the tests can read each object's active flag and components
	/// after the frames have run.
	/// </summary>
	public GameObject Player, ButtomStart, ButtomStop, DeadMenu, EndMat, StopMenu, Start, Female, Male, FemaleCam, MaleCam;
	public Text Hud;
	/// <summary>
	/// How many Rigidbody forces Show has already printed; Show prints only those added since, e.g.
	/// with 2 printed and 3 recorded, only the third.
	/// </summary>
	int impulsesShown;

	/// <summary>
	/// A null gender leaves any gender already in PlayerPrefs as it is, since NewScene does not
	/// clear PlayerPrefs.
	/// </summary>
	public Level(string gender)
	{
		Engine.NewScene();
		if (gender != null) PlayerPrefs.SetString("gender", gender);
		Player = new GameObject("ThirdPersonController");
		Player.AddComponent<Animator>();
		Player.AddComponent<Rigidbody>();
		// The player, the end mat and the start line each get a Collider because the enter command
		// delivers OnTriggerEnter only to a trigger whose collider is enabled.
		Player.AddComponent<Collider>();
		GiveForce giveForce = Player.AddComponent<GiveForce>();
		giveForce.UIText = Hud = new GameObject("HUD").AddComponent<Text>();
		giveForce.ButtomStart = ButtomStart = new GameObject("ButtomStart");
		giveForce.ButtomStop = ButtomStop = new GameObject("ButtomStop");
		giveForce.ShowDeadMenu = DeadMenu = new GameObject("DeadMenu");
		EndMat = new GameObject("EndMat");
		EndMat.AddComponent<Collider>();
		EndMatt endMatt = EndMat.AddComponent<EndMatt>();
		endMatt.ButtomStart = ButtomStart;
		endMatt.ButtomStop = ButtomStop;
		endMatt.StopMenu = StopMenu = new GameObject("StopMenu");
		Start = new GameObject("start");
		Start.AddComponent<Collider>();
		Start.AddComponent<StartLine>().EndMat = EndMat;
		GenderScript genderScript = new GameObject("Characters").AddComponent<GenderScript>();
		genderScript.femobj = Female = new GameObject("Female");
		genderScript.maleobj = Male = new GameObject("Male");
		genderScript.femobjCAM = FemaleCam = new GameObject("FemaleCam");
		genderScript.maleobjCAM = MaleCam = new GameObject("MaleCam");
	}

	/// <summary>
	/// Parses one command; a bad command returns an error text without running a frame, otherwise
	/// the frames run and the state line from Show is returned.
	/// </summary>
	public string Run(string line)
	{
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		Action physics = null;
		try
		{
			switch (word.FirstOrDefault())
			{
				case "press":
				case "release":
					// Enum.TryParse also accepts numeric text such as 99, so IsDefined is needed
					// to turn away a number that names no KeyCode.
					if (!Enum.TryParse(word[1], out KeyCode key) || !Enum.IsDefined(key)) return "unknown key: " + word[1];
					if (word[0] == "press") Input.Press(key); else Input.Release(key);
					break;
				// An axis name other than these two falls through to the default case and is
				// reported as unknown.
				case "axis" when word[1] == "Horizontal" || word[1] == "Vertical":
					Input.SetAxis(word[1], Number(word[2]));
					break;
				case "hit":
					// The count word sets the number of contacts, e.g. hit Block7 3 gives a
					// collision with three contacts; Named creates the object if none has that
					// name.
					Collision collision = new Collision { gameObject = Named(word[1]), contacts = new ContactPoint[int.Parse(word[2])] };
					// Collision and trigger messages wait for the first frame, where Engine.Frame
					// delivers them between FixedUpdate and Update.
					physics = () => Player.SendMessage("OnCollisionEnter", collision);
					break;
				case "enter":
					GameObject trigger = GameObject.Find(word[1]);
					if (trigger == null) return "no object: " + word[1];
					GameObject other = Named(word[2]);
					Collider collider = other.GetComponent<Collider>() ?? other.AddComponent<Collider>();
					// The collider flag is read at delivery, so a collider turned off earlier in
					// that same frame blocks the message.
					physics = () => { if (trigger.GetComponent<Collider>()?.enabled == true) trigger.SendMessage("OnTriggerEnter", collider); };
					break;
				case "event":
					// Without a third word the method is called with null.
					object value = word.Length > 2 ? Number(word[2]) : null;
					physics = () => Player.SendMessage(word[1], value);
					break;
				case "wait":
					// Seconds become frames at 0.02 s each, e.g. wait 0.76 runs 38 frames; wait 0
					// runs none and only reports.
					frames = (int)Math.Round(Number(word[1]) / Engine.StepTime);
					break;
				default:
					return "unknown command: " + line;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			// A missing word or a number that does not parse gives the same reply as an unknown
			// verb, and no frame runs.
			return "unknown command: " + line;
		}
		// Stops early once a level is loaded; only the first frame gets the physics action.
		for (int i = 0; i < frames && Application.loadedLevel == null; i++) Engine.Frame(i == 0 ? physics : null);
		return Show();
	}

	/// <summary>
	/// Invariant culture makes 0.2 parse the same under any system locale.
	/// </summary>
	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	static GameObject Named(string name) => GameObject.Find(name) ?? new GameObject(name);

	string Show()
	{
		Animator animator = Player.GetComponent<Animator>();
		var forces = Player.GetComponent<Rigidbody>().forces;
		string impulses = string.Join(" ", forces.Skip(impulsesShown).Select(f => $"({f.x}, {f.y}, {f.z})"));
		impulsesShown = forces.Count;
		GameObject[] shown = { ButtomStart, ButtomStop, DeadMenu, StopMenu, Female, Male, FemaleCam, MaleCam };
		// The speed float reads as 1 until something sets it on the Animator.
		return $"{Hud.text} | {animator.state} speed {animator.floats.GetValueOrDefault("speed", 1)}"
			+ " | shown: " + string.Join(" ", shown.Where(o => o.activeSelf).Select(o => o.name))
			+ (impulses != "" ? " | impulses: " + impulses : "")
			+ (Social.Active?.localUser.authenticated == true ? " | signed in" : "")
			+ (PlayGamesPlatform.Instance.reportedScore != null ? " | score reported: " + PlayGamesPlatform.Instance.reportedScore : "")
			+ (Application.loadedLevel != null ? " | level " + Application.loadedLevel + " loaded" : "");
	}

	/// <summary>
	/// The first argument, if any, is the gender; reading ends at end of input or once a level is
	/// loaded.
	/// </summary>
	static void Main(string[] args)
	{
		Level level = new Level(args.FirstOrDefault());
		string line;
		while (Application.loadedLevel == null && (line = Console.ReadLine()) != null) Console.WriteLine(level.Run(line));
	}
}
