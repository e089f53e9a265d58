// The start: does the host's part that Unity plays. It builds the GamePlay scene, runs its frames
// and reads one host event a line from standard input until the input ends.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	const string Usage = "usage: wait S | key K | click Type.Method [n] | hit TagA TagB | show";

	public static void Main()
	{
		GamePlay.Load();
		string line;
		// Reading stops only when ReadLine returns null at the end of input; an empty line splits
		// into no words and prints the usage.
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
				{
					Console.WriteLine(Usage);
				}
				// After each command a zero-length frame runs, so scripts the command touched get
				// Start and Update before the next line; a thrown command skips it.
				Host.Step(0);
			}
			catch (Exception e)
			{
				// Errors from a reflected click arrive wrapped in a TargetInvocationException, so
				// the inner message is printed when there is one, and the loop carries on.
				Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
			}
		}
	}

	static bool Run(string[] words)
	{
		string command = words.Length > 0 ? words[0] : "";
		float seconds;
		KeyCode key;
		int n = 0;
		// The seconds are parsed with the invariant culture, so the decimal mark is a dot; "wait
		// 0.5" runs about 30 frames of at most 1/60 s.
		if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
		{
			Host.Wait(seconds);
		}
		else if (command == "key" && words.Length == 2 && Enum.TryParse(words[1], true, out key))
		{
			// The key is held for exactly one 1/60 s frame, enough for one Update to see
			// Input.GetKey.
			Host.keys.Add(key);
			Host.Step(1f / 60);
			Host.keys.Remove(key);
		}
		else if (command == "click" && (words.Length == 2 || words.Length == 3 && int.TryParse(words[2], out n)))
		{
			string[] name = words[1].Split('.');
			// The word count must equal the parameter count plus two, so only methods with no
			// parameter, or with one that receives n, are run, on the first live component of that
			// type.
			Type type = typeof(GameManager).Assembly.GetType(name[0]);
			MethodInfo method = type == null || name.Length != 2 ? null : type.GetMethod(name[1]);
			if (method == null || method.GetParameters().Length != words.Length - 2)
			{
				return false;
			}
			UnityEngine.Object target = UnityEngine.Object.FindObjectOfType(type);
			if (!target)
			{
				Console.WriteLine("no active " + type.Name + " in the scene");
				return true;
			}
			method.Invoke(target, words.Length == 3 ? new object[] { n } : null);
		}
		else if (command == "hit" && words.Length == 3)
		{
			if (!GamePlay.Hit(words[1], words[2]))
			{
				Console.WriteLine("no live objects tagged " + words[1] + " and " + words[2]);
			}
		}
		else if (command == "show" && words.Length == 1)
		{
			Show();
		}
		else
		{
			return false;
		}
		return true;
	}

	static void Show()
	{
		foreach (GameObject go in Host.Live())
		{
			Text text = go.GetComponent<Text>();
			if (text != null)
			{
				Console.WriteLine(go.name + ": " + text.text);
			}
		}
		foreach (string root in new[] { "Canvas", "gamePlay" })
		{
			Console.WriteLine(root + ": " + string.Join(" ", Host.Live().Where(o => o.transform.parent != null && o.transform.parent.gameObject.name == root).Select(o => o.name)));
		}
		foreach (Button button in Host.Live().Select(o => o.GetComponent<Button>()).Where(b => b != null))
		{
			Console.WriteLine(button.gameObject.name + (button.enabled ? " open" : " locked") + (button.transform.GetChild(2).gameObject.activeInHierarchy ? ", selected" : ""));
		}
		LevelManager levelManager = UnityEngine.Object.FindObjectOfType<LevelManager>();
		if (levelManager)
		{
			Console.WriteLine("fill: " + levelManager.fillImage.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
		}
		Console.WriteLine("level " + Preferences.Instance.LevelNo + ", time scale " + Time.timeScale);
	}
}
