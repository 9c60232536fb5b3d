/*
 * Reads a script of player actions and drives the engine with it. Main resets the host, builds the
 * scene, then hands each input line to Commands.Execute until that returns false or input ends.
 * Execute splits a line into words and maps the first word to an EngineHost call, a reflected
 * click or a state report. Any failure is printed instead of thrown, so one bad line never stops
 * the run. Click runs only handlers listed in Scene.Wired, and it respects disabled buttons and
 * raycasters.
 */
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The start: loads the scene, then runs the player's actions from standard input, one a line.
public static class Program
{
	public static void Main()
	{
		EngineHost.Reset();
		Scene.Load();
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			if (!Commands.Execute(line)) return;
		}
		// Reached only when input ends without a quit line, so ApplicationQuit still runs once; a
		// quit line has already returned from Main.
		Commands.Execute("quit");
	}
}

public static class Commands
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>Runs one input line; returns false after quit.</summary>
	public static bool Execute(string line)
	{
		// A null separator array splits on any whitespace and drops empty entries, so "  touch
		// 0.5 1 " gives touch, 0.5 and 1, and a blank line gives no words.
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		try
		{
			switch (w[0])
			{
				// A missing word throws IndexOutOfRangeException and a bad number throws
				// FormatException; both reach the catch below, are printed, and reading goes on.
				case "wait": EngineHost.Run(float.Parse(w[1], Inv)); break;
				case "touch": EngineHost.TouchDown(float.Parse(w[1], Inv), float.Parse(w[2], Inv)); break;
				case "lift": EngineHost.TouchUp(); break;
				case "press": EngineHost.KeyDown(Key(w[1])); break;
				case "release": EngineHost.KeyUp(Key(w[1])); break;
				case "click": Click(w); break;
				case "hit": if (!EngineHost.Contact(Find(w[1]), Find(w[2]))) Console.WriteLine("no contact: " + line); break;
				case "enter": if (!EngineHost.Trigger(Find(w[1]), Find(w[2]))) Console.WriteLine("no contact: " + line); break;
				case "pause": EngineHost.ApplicationPause(true); break;
				case "resume": EngineHost.ApplicationPause(false); break;
				case "state": Console.WriteLine(State()); break;
				case "quit": EngineHost.ApplicationQuit(); return false;
				default: Console.WriteLine("unknown line: " + line); break;
			}
		}
		catch (Exception e)
		{
			// A handler run through MethodInfo.Invoke comes back wrapped in
			// TargetInvocationException, so the inner exception is reported to show the handler's
			// own error.
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Console.WriteLine("failed: " + line + ": " + e.GetType().Name + ": " + e.Message);
		}
		return true;
	}

	static KeyCode Key(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	static GameObject Find(string name)
	{
		// GameObject.Find sees only active objects and returns the first match, so a name shared
		// by menu and game-over objects reaches whichever copy is active.
		GameObject go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no active object named " + name);
		return go;
	}

	static Component Get(GameObject go, string typeName)
	{
		// Matches the simple name of each component's type or any of its base types, taking
		// components in order, so a base class name also finds a derived component.
		foreach (Component c in go.GetComponents<Component>())
			for (Type t = c.GetType(); t != null; t = t.BaseType)
				if (t.Name == typeName) return c;
		throw new ArgumentException(go.name + " has no " + typeName);
	}

	// click OBJECT COMPONENT.METHOD [ARG]
	static void Click(string[] w)
	{
		// The raw object and Component.Method words must equal a Wired entry exactly; every entry
		// holds a dot, so the LastIndexOf below never gives -1 here.
		if (Array.IndexOf(Scene.Wired, w[1] + " " + w[2]) < 0)
		{
			Console.WriteLine("click ignored: " + w[1] + " " + w[2] + " is not wired");
			return;
		}
		GameObject go = Find(w[1]);
		int dot = w[2].LastIndexOf('.');
		Component c = Get(go, w[2].Substring(0, dot));
		string methodName = w[2].Substring(dot + 1);

		Button button = go.GetComponent<Button>();
		if (button != null && (!button.enabled || !button.interactable))
		{
			Console.WriteLine("click ignored: " + w[1] + " is not interactable");
			return;
		}
		// Walks from the object up to the root, so a disabled GraphicRaycaster on any ancestor
		// blocks the click, as on the game-over canvas before its first showing.
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			GraphicRaycaster raycaster = t.GetComponent<GraphicRaycaster>();
			if (raycaster != null && !raycaster.enabled)
			{
				Console.WriteLine("click ignored: " + t.name + " takes no taps");
				return;
			}
		}

		int argCount = w.Length > 3 ? 1 : 0;
		MethodInfo method = null;
		// Searches the most derived type first and stops at the first type holding a fit, so a
		// subclass method hides a base one of the same name; non-public methods count too.
		for (Type t = c.GetType(); t != null && method == null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				ParameterInfo[] ps = m.GetParameters();
				int required = Array.FindAll(ps, p => !p.IsOptional).Length;
				// A method fits when the given count lies between its required and total parameter
				// counts: with one argument M(int a, bool b = false) fits, M() does not.
				if (m.Name == methodName && argCount >= required && argCount <= ps.Length) { method = m; break; }
			}
		if (method == null) throw new ArgumentException(w[2] + " with " + argCount + " argument(s) not found");

		ParameterInfo[] pars = method.GetParameters();
		object[] args = new object[pars.Length];
		for (int i = 0; i < pars.Length; i++)
			args[i] = i < argCount ? Convert(w[3 + i], pars[i].ParameterType) : pars[i].DefaultValue;
		method.Invoke(c, args);
	}

	static object Convert(string s, Type type)
	{
		if (type == typeof(string)) return s;
		if (type == typeof(int)) return int.Parse(s, Inv);
		if (type == typeof(float)) return float.Parse(s, Inv);
		if (type == typeof(bool)) return bool.Parse(s);
		if (typeof(Component).IsAssignableFrom(type)) return Get(Find(s), type.Name);
		throw new ArgumentException("cannot pass " + s + " as " + type.Name);
	}

	static string YesNo(bool b) { return b ? "yes" : "no"; }

	static string State()
	{
		GameManager gm = GameManager.Instance;
		string screens = "";
		if (gm.menu.menuHolder.gameObject.activeSelf) screens += " Menu";
		if (gm.gameover.gameoverHolder.gameObject.activeSelf) screens += " Gameover";
		if (gm.tutorial.tutorialHolder.activeSelf) screens += " Tutorial";
		if (gm.gameUI.score.enabled) screens += " GameUI";
		if (gm.pauseHolder.pauseHolder.activeSelf) screens += " Pause";
		if (gm.pleaseWait.pleaseWait_holder.activeSelf) screens += " PleaseWait";
		// Each visible screen adds a space and its name; the leading space is dropped and the rest
		// become commas, so " Menu Pause" gives Menu,Pause, and no screen gives none.
		return string.Format("state: {0} score={1} best={2} level={3} round={4} shown=\"{5}\" balls={6} wrecking={7} largerWalls={8} frenzy={9} darkness={10} adsRemoved={11} screens={12}",
			gm.gameState, gm.score, SavedParameters.GetInt("Highscore"), gm.level, gm.round, gm.gameUI.level.text,
			BallManager.Instance.ballsList.Count, YesNo(gm.isWreckingBall), YesNo(gm.isLargerWalls), YesNo(gm.isFrenzy),
			YesNo(gm.isDarkness), YesNo(SavedParameters.GetBool("RemoveAds")), screens.Length > 0 ? screens.Substring(1).Replace(' ', ',') : "none");
	}
}
