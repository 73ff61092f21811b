/*
 * Runs a text-driven session of the game and provides the command layer the tests also use. Main
 * installs a log printer, builds the opening scene and runs one frame. It then reads commands from
 * standard input until the game asks to quit, input ends or "quit" is typed. Host turns each
 * command into input state (mouse position, buttons, keys, scroll) or a direct UI action, then
 * advances fixed frames so the game reacts. Show renders the active scene as text for checking.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part. Builds the opening scene, runs frames of 0.02 s game time and takes
/// typed commands from standard input, one a line (see README.md).
/// </summary>
public static class Program
{
	public static int Main()
	{
		Engine.OnLog = line => Console.WriteLine("log: " + line);
		OpeningScene.Build();
		// One frame runs before the first command is read, so even an immediate show sees the
		// scene after a frame.
		Host.Frames(1);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are comments in a command script.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line == "quit") break;
			try
			{
				string output = Host.Command(line);
				if (output != null) Console.Write(output);
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidOperationException)
			{
				// Only these four exception types are reported, as "? line: message", and the loop
				// goes on; any other exception ends the program. A missing argument gives
				// IndexOutOfRangeException and a bad number gives FormatException.
				Console.WriteLine("? " + line + ": " + e.Message);
			}
		}
		return 0;
	}
}

/// <summary>Carries out the typed commands; the tests drive the game through it as well.</summary>
public static class Host
{
	/// <summary>
	/// The invariant culture makes "1.5" parse the same on every machine locale.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	public static void Frames(int n)
	{
		// Stops early once the game requests quit, so a long wait does not run past the end of the
		// game.
		for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.RunFrame();
	}

	/// <summary>
	/// Rounds to whole frames with at least one. With a 0.02 s step, 1 s gives 50 frames, while
	/// 0.01 s gives Math.Round(0.5) = 0 (midpoint goes to even) and is raised to 1.
	/// </summary>
	public static void Wait(float seconds) => Frames(Math.Max(1, (int)Math.Round(seconds / Engine.FixedStep)));

	/// <summary>Runs one command; returns what `show` prints, else null.</summary>
	public static string Command(string line)
	{
		// Words are split on spaces. Main never passes an empty line, so w[0] always exists.
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			// Everything after "button " is the label, so labels may contain spaces. A bare
			// "button" makes Substring throw ArgumentOutOfRangeException, which Main reports as an
			// ArgumentException.
			case "button": Button(line.Substring(7).Trim()); break;
			case "click": Click(0, F(w[1]), F(w[2])); break;
			case "rclick": Click(1, F(w[1]), F(w[2])); break;
			case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
			case "slider": Slider(F(w[1])); break;
			// Moves the cursor without pressing, for hover effects and edge scrolling.
			case "mouse": Input.SetMousePosition(new Vector3(F(w[1]), F(w[2]), 0)); Frames(1); break;
			case "scroll": Input.SetScroll(new Vector2(0, F(w[1]))); Frames(1); break;
			case "wait": Wait(F(w[1])); break;
			// The optional second number is how long the keys stay held.
			case "key": Key(w[1], w.Length > 2 ? F(w[2]) : 0); break;
			case "show": return Show();
			default: throw new ArgumentException("unknown command");
		}
		return null;
	}

	public static void Button(string label)
	{
		// The match uses the button's child Text, the first in scene order. Only active objects
		// count, so buttons of hidden menus cannot be pressed.
		var button = Engine.AllSceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Button>())
			.FirstOrDefault(b => b != null && b.GetComponentInChildren<Text>()?.text == label);
		if (button == null) throw new ArgumentException("no active button " + label);
		// Invokes the handlers directly, bypassing the mouse and screen position.
		button.onClick.Invoke();
		Frames(1);
	}

	/// <summary>Sets the active slider's value, as dragging its handle there would.</summary>
	public static void Slider(float value)
	{
		// The first active slider in scene order is taken, whatever menu it belongs to.
		var slider = Engine.AllSceneObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Slider>()).FirstOrDefault(s => s != null);
		if (slider == null) throw new ArgumentException("no active slider");
		slider.value = value;
		Frames(1);
	}

	public static void Click(int button, float x, float y)
	{
		Input.SetMousePosition(new Vector3(x, y, 0));
		Input.SetMouseButton(button, true);
		// Down and up come on separate frames, so the game sees a press on one frame and a release
		// on the next.
		Frames(1);
		Input.SetMouseButton(button, false);
		Frames(1);
	}

	public static void Drag(float x1, float y1, float x2, float y2)
	{
		Input.SetMousePosition(new Vector3(x1, y1, 0));
		Input.SetMouseButton(0, true);
		Frames(1);
		// Five even steps to the end point: (0,0) to (100,50) passes (20,10), (40,20) and so on up
		// to (100,50). The drag takes 7 frames in all.
		for (int i = 1; i <= 5; i++)
		{
			Input.SetMousePosition(new Vector3(x1 + (x2 - x1) * i / 5, y1 + (y2 - y1) * i / 5, 0));
			Frames(1);
		}
		Input.SetMouseButton(0, false);
		Frames(1);
	}

	public static void Key(string names, float seconds)
	{
		// Keys are joined with '+' and matched to KeyCode names without regard to case, e.g.
		// "leftshift+a". An unknown name throws ArgumentException.
		var keys = names.Split('+').Select(n => Enum.Parse<KeyCode>(n, true)).ToList();
		keys.ForEach(k => Input.SetKey(k, true));
		Frames(1);
		// The keys are held for one frame plus the Wait frames, then released together on the next
		// frame.
		if (seconds > 0) Wait(seconds);
		keys.ForEach(k => Input.SetKey(k, false));
		Frames(1);
	}

	static string V(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", v.x, v.y, v.z);
	static string R(Rect r) => string.Format(CultureInfo.InvariantCulture, "({0:0}, {1:0}, {2:0}x{3:0})", r.x, r.y, r.width, r.height);
	/// <summary>
	/// Newlines are escaped so every item stays on one output line.
	/// </summary>
	static string Q(string s) => "\"" + (s ?? "").Replace("\n", "\\n") + "\"";

	/// <summary>The screen as text: menus, UI texts, what OnGUI drew, and the units, buildings and loot boxes.</summary>
	public static string Show()
	{
		var sb = new StringBuilder();
		sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "== time {0:0.00} s, timeScale {1}", Time.time, Time.timeScale));
		var all = Engine.AllSceneObjects().Where(g => g.activeInHierarchy).ToList();
		// A menu is an active direct child of the GameMaster that contains a Selectable. The
		// starting points have none, so they are left out.
		foreach (var menu in all.Where(g => g.transform.parent != null && g.transform.parent.GetComponent<GameMaster>() != null && g.GetComponentInChildren<Selectable>() != null))
		{
			sb.Append("menu " + menu.name + ":");
			foreach (var b in menu.GetComponentsInChildren<Button>()) sb.Append(" [" + b.GetComponentInChildren<Text>().text + "]");
			foreach (var s in menu.GetComponentsInChildren<Slider>()) sb.Append(string.Format(CultureInfo.InvariantCulture, " slider {0:0.00}", s.value));
			sb.AppendLine();
		}
		// Button labels are already listed with their menu. Texts on units and buildings skip
		// their position because the object's own line gives it.
		foreach (var text in all.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.enabled && !string.IsNullOrEmpty(t.text) && t.GetComponentInParent<Button>() == null))
			sb.AppendLine("text " + text.name + " " + Q(text.text) + (text.transform.root.tag == "Unit" || text.transform.root.tag == "Building" ? "" : " at " + V(text.transform.position)));
		// Boxes without text, such as the empty slot backgrounds drawn under icons, are left out.
		foreach (var d in GUI.Drawn.Where(d => !(d.kind == "box" && string.IsNullOrEmpty(d.text))))
			sb.AppendLine("gui " + d.kind + " " + R(d.rect) + " " + Q(d.text));
		foreach (var audio in all.Select(g => g.GetComponent<AudioSource>()).Where(a => a != null))
			sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "audio {0} volume {1:0.00}", audio.name, audio.volume));
		var camera = Camera.main;
		if (camera != null) sb.AppendLine("camera " + camera.name + " at " + V(camera.transform.position) + " facing " + V(camera.transform.eulerAngles));
		foreach (var go in Engine.Roots().Where(g => g.activeInHierarchy && (g.tag == "Unit" || g.tag == "Building" || g.tag == "LootBox" || g.tag == "Outline")))
		{
			sb.Append(go.tag.ToLower() + " " + go.name);
			var cf = go.GetComponent<CommonFunctions>();
			if (cf != null) sb.Append(" team " + cf.team);
			var hp = go.GetComponent<Healthbar>();
			if (hp != null) sb.Append(" hp " + hp.value + "/" + hp.maxValue);
			var mp = go.GetComponent<Manabar>();
			if (mp != null) sb.Append(" mp " + mp.value + "/" + mp.maxValue);
			var level = go.transform.Find("LevelCanvas")?.Find("LevelSlider")?.Find("Level")?.GetComponent<Text>();
			if (level != null && level.text != "") sb.Append(" " + Q(level.text));
			if (go.GetComponent<PlayerControls>()?.marked == true) sb.Append(" selected");
			// Only Outline objects read a renderer colour, so other tags need no Renderer.
			var tint = go.tag == "Outline" ? go.GetComponent<Renderer>().material.color : default;
			if (go.tag == "Outline") sb.Append(" color " + V(new Vector3(tint.r, tint.g, tint.b)));
			sb.Append(" at " + V(go.transform.position));
			if (camera != null)
			{
				var p = camera.WorldToScreenPoint(go.transform.position);
				// A point with z <= 0 is behind the camera, so no screen position is given for it.
				if (p.z > 0) sb.Append(string.Format(CultureInfo.InvariantCulture, " screen ({0:0}, {1:0})", p.x, p.y));
			}
			sb.AppendLine();
		}
		foreach (var go in Engine.Roots().Where(g => g.activeInHierarchy && g.GetComponent<ParticleSystem>() != null))
			sb.AppendLine("effect " + go.name + " at " + V(go.transform.position));
		return sb.ToString();
	}
}
