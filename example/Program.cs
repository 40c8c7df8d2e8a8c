// The engine's and the player's part: loads Splash, then reads typed commands, one a line, in place
// of taps, animation events, physics triggers and keys, and runs the frames between them.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.Load("Splash");
		string line;
		while ((line = Console.ReadLine()) != null)
			Command(line);
	}

	/// <summary>
	/// `object Method [argument]`, `enter object`, `wait seconds`, `key KeyCode` or `show`; a tap,
	/// trigger or key runs one frame after it.
	/// </summary>
	public static void Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			if (words.Length == 0)
				return;
			else if (words[0] == "show")
				Show();
			else if (words.Length < 2)
				Console.WriteLine("unknown command: " + line);
			else if (words[0] == "wait")
				Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			else if (words[0] == "key")
				Engine.Press(Enum.Parse<KeyCode>(words[1]));
			else
			{
				if (words[0] == "enter")
					Find(words[1]).SendMessage("OnTriggerEnter", Find("Collider").GetComponent<Collider>());
				else if (words.Length > 2)
					Find(words[0]).SendMessage(words[1], Argument(words[2]));
				else
					Find(words[0]).SendMessage(words[1]);
				Engine.Frame();
			}
		}
		catch (Exception e)
		{
			Console.WriteLine(e.Message);
		}
	}

	static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);

	static object Argument(string word)
	{
		if (int.TryParse(word, out int i))
			return i;
		if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
			return f;
		return word;
	}

	static void Show()
	{
		Console.WriteLine("timeScale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
		foreach (GameObject root in Engine.Roots)
			Show(root, "");
	}

	static void Show(GameObject g, string indent)
	{
		if (!g.activeSelf)
			return;
		string line = indent + g.name;
		if (g.GetComponent<Text>() is Text text)
			line += " \"" + text.text + "\"";
		if (g.GetComponent<Slider>() is Slider slider)
			line += " slider " + slider.value.ToString(CultureInfo.InvariantCulture);
		if (g.GetComponent<Button>() is Button button && !button.interactable)
			line += " (not interactable)";
		if (g.GetComponent<Image>() is Image image)
			line += " sprite " + image.sprite?.name;
		if (g.GetComponent<AudioSource>() is AudioSource audio)
			line += string.Format(CultureInfo.InvariantCulture, " audio {0} volume {1}{2}{3}", audio.clip?.name ?? "-", audio.volume, audio.mute ? " muted" : "", audio.isPlaying ? " playing" : "");
		Console.WriteLine(line);
		for (int i = 0; i < g.transform.childCount; i++)
			Show(g.transform.GetChild(i).gameObject, indent + "  ");
	}
}
