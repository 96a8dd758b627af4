// The start: registers the scenes, loads "Start", then runs typed commands, one a line, doing the engine host's part.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {
	static void Main() {
		// Scenes must be registered first, because Load looks the name up with the dictionary
		// indexer, which throws for an unknown name.
		Scenes.Register();
		Engine.Load("Start");
		string line;
		while ((line = Console.ReadLine()) != null) Console.WriteLine(Run(line));
	}

	/// <summary>
	/// The first word picks the command. Any exception comes back as a "cannot run" line, so the
	/// read loop keeps going.
	/// </summary>
	public static string Run(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Each word after the first becomes an invariant-culture float, or NaN when it is not a
		// number: "screen 800 x" gives [800, NaN].
		var numbers = words.Skip(1).Select(word => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : float.NaN).ToArray();
		try {
			switch (words.FirstOrDefault()) {
			case "frames":
				// Frames of 1/60 s run while i is below the count, so "frames 2.5" runs 3 and NaN
				// runs none. A missing count throws and is reported.
				for (int i = 0; i < numbers[0]; i++) Engine.Frame(1 / 60f);
				return Engine.scene + ": " + words[1] + " frames";
			case "axis":
				Input.axes["Horizontal"] = numbers[0];
				return "axis " + numbers[0];
			case "touch":
				// Numbers are paired into finger positions and an odd last number is dropped:
				// "touch 1 2 3" gives one finger at (1, 2), and a bare "touch" lifts all fingers.
				Input.touches = Enumerable.Range(0, numbers.Length / 2).Select(i => new Touch { position = new Vector2(numbers[2 * i], numbers[2 * i + 1]) }).ToArray();
				return Input.touchCount + " fingers";
			case "key":
				Input.keys.Clear();
				if (words.Length > 1) Input.keys.Add(Enum.Parse<KeyCode>(words[1]));
				return "keys held: " + string.Join(" ", Input.keys);
			case "send":
				Find(words[1]).SendMessage(words[2], words.ElementAtOrDefault(3));
				return "sent " + words[2];
			case "load":
				Engine.Load(words[1]);
				return "scene " + Engine.scene;
			case "platform":
				Application.platform = Enum.Parse<RuntimePlatform>(words[1]);
				return "platform " + Application.platform;
			case "screen":
				Screen.width = (int)numbers[0];
				Screen.height = (int)numbers[1];
				return "screen " + Screen.width + "x" + Screen.height;
			case "seed":
				UnityEngine.Random.InitState((int)numbers[0]);
				return "seed " + words[1];
			case "list":
				return string.Join("\n", Engine.objects.Select(o => o.name + (o.activeInHierarchy ? "" : " (inactive)")));
			case "show":
				var shown = Find(words[1]);
				// Skip(1) leaves out the Transform, which every GameObject adds first; each other
				// component lists its public instance fields.
				return shown.name + " active " + shown.activeInHierarchy + " position " + shown.transform.position + string.Concat(
					shown.GetComponents(typeof(Component)).Skip(1).Select(c => "\n  " + c.GetType().Name + string.Concat(
						c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => " " + f.Name + "=" + Text(f.GetValue(c))))));
			default:
				return "unknown command: " + line;
			}
		} catch (Exception e) {
			return "cannot run '" + line + "': " + e.Message;
		}
	}

	// The editor's hierarchy: inactive objects too.
	static GameObject Find(string name) {
		// Unlike GameObject.Find, inactive objects match here; when a name is shared, the first
		// object wins.
		return Engine.objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);
	}

	static string Text(object value) {
		// Collections print as bracketed lists, such as "[asleepRight0 asleepRight1
		// asleepRight2]". Strings are kept out of that case, and null prints as empty.
		return value is IEnumerable items && !(value is string) ? "[" + string.Join(" ", items.Cast<object>()) + "]" : value + "";
	}
}
