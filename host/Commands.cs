// The start's command language, standing in for the touch screen; one command a line:
//   wait SECONDS     run frames for that long (1/30 s a frame)
//   click NAME [N]   a tap on the active object of that name (the Nth of them): press, release, click, as NGUI delivers it;
//                    an object whose collider is off takes no tap
//   press NAME / release NAME
//   key escape       the Escape key, down during the next frame (which runs)
//   tap              a touch on the screen, on no object: mouse button 0 down and one touch during the next frame (which runs)
//   show             the scene, the active labels with their text, and the clickable objects
//   quit             ends the game as Unity does (Application.Quit, with OnApplicationQuit); so does the end of the commands
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Commands
{
	readonly TextWriter output;

	public Commands(TextWriter output) { this.output = output; }

	// A new game: every object, time and service state dropped, then Logo (or the given scene) loaded.
	public void Boot(string scene = "Logo")
	{
		Engine.Reset();
		SceneManager.LoadScene(scene);
		Engine.Step();
	}

	// Runs one command; false once the game is to end.
	public bool Run(string line)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words.FirstOrDefault())
		{
			case null: break;
			case "wait":
				for (int i = (int)Math.Round(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) / Engine.FrameTime); i > 0 && !Application.QuitRequested; i--) Engine.Step();
				break;
			case "click":
			case "press":
			case "release":
				string[] nth = arg.Split(' ');
				GameObject target = nth.Length == 2 && int.TryParse(nth[1], out int n) ? Engine.Objects.Where(g => g.name == nth[0] && g.activeInHierarchy).ElementAtOrDefault(n - 1) : GameObject.Find(arg);
				if (target == null) output.WriteLine("no active object named " + arg);
				else if (target.GetComponent<Collider>() is Collider c && !c.enabled) output.WriteLine(arg + " takes no tap (its collider is off)");
				else
				{
					if (words[0] != "release") UICamera.Notify(target, "OnPress", true);
					if (words[0] != "press") UICamera.Notify(target, "OnPress", false);
					if (words[0] == "click") UICamera.Notify(target, "OnClick", null);
				}
				break;
			case "key" when arg == "escape":
				Input.SimulateKeyDown(KeyCode.Escape);
				Engine.Step();
				break;
			case "tap":
				Input.SimulateTouch();
				Engine.Step();
				break;
			case "show":
				output.WriteLine("scene " + Engine.SceneName);
				foreach (UILabel label in Labels()) output.WriteLine("label " + PathOf(label.gameObject) + ": " + label.text);
				foreach (GameObject g in Clickables()) output.WriteLine("button " + PathOf(g));
				break;
			case "quit":
				Application.Quit();
				break;
			default:
				output.WriteLine("unknown command: " + line);
				break;
		}
		return !Application.QuitRequested;
	}

	static IEnumerable<T> Active<T>() { return Engine.Objects.Where(g => g.transform.parent == null).SelectMany(g => g.GetComponentsInChildren<T>()); }

	// The active labels that show some text.
	public static IEnumerable<UILabel> Labels() { return Active<UILabel>().Where(l => l.enabled && l.text != ""); }

	// The active objects that take a tap: with a button, listener or trigger, or an OnClick handler.
	public static IEnumerable<GameObject> Clickables()
	{
		return Active<MonoBehaviour>().Where(m => Scenes.TakesTap(m.gameObject)
			|| m.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null)
			.Select(m => m.gameObject).Distinct();
	}

	// The label text under an object of that name, for tests.
	public static string Text(string name) { return Labels().FirstOrDefault(l => l.name == name || l.transform.parent?.name == name)?.text; }

	static string PathOf(GameObject g) { return g.transform.parent == null ? g.name : g.transform.parent.name + "/" + g.name; }
}
