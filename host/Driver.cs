// Super Grav host: the player loop and its commands. The host plays Unity's part: it builds each scene in code and
// runs the frames, feeding the stand-in engine the input a player would give. Commands, one a line:
//   key NAME [frames]   hold KeyCode NAME for the frames (default 1), then release it; NAME+NAME holds the first while the second is pressed
//   wait N              run N frames
//   click X Y           click at screen pixel X, Y (origin top-left, as the screen dump prints rects)
//   pads N              connect N gamepads (players 1..N; the keyboard goes to player N+1)
//   axis NAME VALUE     hold a gamepad axis (Joy1Axis1 ...) at VALUE until set again
//   screen              print what is on screen now
//   quit                end
// Tests use the same entry points: Boot, Frames, Key, Click, Screen, Run.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SuperGrav.Host
{
	public static class Driver
	{
		static KeyCode releasedSinceLastFrame = KeyCode.None;

		// Registers the scenes and builds the first one (the boot scene is TitleScreen).
		public static void Boot(string firstScene = "TitleScreen")
		{
			Scenes.RegisterAll();
			EngineLoop.LoadFirstScene(firstScene);
		}

		// For tests: a fresh engine (EngineLoop.Reset: objects, input, time, screen, PlayerPrefs reloaded from the
		// current SUPERGRAV_DATA folder), then Boot.
		public static void Restart(string firstScene = "TitleScreen")
		{
			EngineLoop.Reset();
			releasedSinceLastFrame = KeyCode.None;
			Boot(firstScene);
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !EngineLoop.quitRequested; i++)
			{
				EngineLoop.Step();
				releasedSinceLastFrame = KeyCode.None;
			}
		}

		// Holds a key for the frames, then releases it (the release is seen on the next frame). A printable key
		// also types its character on its first frame (name entry); a letter types in the case NAME was given.
		public static void Key(KeyCode key, int frames = 1, char typed = '\0')
		{
			if (key == releasedSinceLastFrame)
			{
				Frames(1);	// the key must be seen up before it can go down again
			}
			Input.SetKey(key, true);
			if (typed != '\0')
			{
				Input.SetInputString(typed.ToString());
			}
			Frames(Math.Max(frames, 1));
			Input.SetKey(key, false);
			releasedSinceLastFrame = key;
		}

		// NAME may be a combination such as LeftShift+Return: the keys before the last are held while it is pressed.
		public static void Key(string name, int frames = 1)
		{
			string[] names = name.Split('+');
			string last = names[names.Length - 1];
			KeyCode[] keys = Array.ConvertAll(names, ParseKey);	// every name is known before any key goes down
			for (int i = 0; i < keys.Length - 1; i++)
			{
				Input.SetKey(keys[i], true);
			}
			Key(keys[keys.Length - 1], frames, Typed(last));
			for (int i = 0; i < keys.Length - 1; i++)
			{
				Input.SetKey(keys[i], false);
			}
		}

		// A mouse click at screen pixels (origin top-left): one frame with the button held there, one released.
		public static void Click(float x, float y)
		{
			float unityY = UnityEngine.Screen.height - y;
			Input.SetMouse(x, unityY, true);
			Frames(1);
			Input.SetMouse(x, unityY, false);
			Frames(1);
		}

		// Connects that many gamepads (Xbox controllers; InputManager finds them within 60 frames).
		public static void Pads(int count)
		{
			string[] names = new string[count];
			for (int i = 0; i < count; i++)
			{
				names[i] = "XBOX 360 For Windows (Controller)";
			}
			Input.SetJoystickNames(names);
		}

		public static string Screen()
		{
			return ScreenDump.Text();
		}

		// Runs command lines until quit, the end of the lines or Application.Quit; returns the screen dumps in
		// order (and writes them to output when given). Unknown commands are reported and skipped.
		public static List<string> Run(IEnumerable<string> lines, TextWriter output = null, TextWriter errors = null)
		{
			List<string> screens = new List<string>();
			foreach (string line in lines)
			{
				if (EngineLoop.quitRequested || !Execute(line, screens, output, errors))
				{
					break;
				}
			}
			return screens;
		}

		// One command; false when it is quit.
		public static bool Execute(string line, List<string> screens, TextWriter output = null, TextWriter errors = null)
		{
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return true;
			}
			try
			{
				switch (words[0].ToLowerInvariant())
				{
					case "key":
						Key(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
						break;
					case "wait":
						Frames(int.Parse(words[1]));
						break;
					case "click":
						Click(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
						break;
					case "screen":
						string text = Screen();
						screens.Add(text);
						output?.Write(text);
						output?.Flush();
						break;
					case "pads":
						Pads(int.Parse(words[1]));
						break;
					case "axis":
						Input.SetAxis(words[1], float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
						break;
					case "quit":
						return false;
					default:
						throw new FormatException("unknown command");
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
			{
				errors?.WriteLine("? " + line.Trim() + " (" + e.Message + ")");
			}
			return true;
		}

		// KeyCode names as Unity spells them (Return, DownArrow, LeftShift, A, Alpha1, Joystick1Button0 ...),
		// case-insensitive; a single digit means its Alpha key.
		public static KeyCode ParseKey(string name)
		{
			if (name.Length == 1 && char.IsDigit(name[0]))
			{
				name = "Alpha" + name;
			}
			if (!int.TryParse(name, out _) && Enum.TryParse(name, true, out KeyCode key))
			{
				return key;
			}
			throw new ArgumentException("no KeyCode " + name);
		}

		// The character a printable key types: letters (in the case given), digits (AlphaN, KeypadN), space.
		static char Typed(string name)
		{
			if (name.Length == 1 && char.IsLetterOrDigit(name[0]))
			{
				return name[0];
			}
			string keyName = ParseKey(name).ToString();
			if ((keyName.StartsWith("Alpha") || keyName.StartsWith("Keypad")) && char.IsDigit(keyName[keyName.Length - 1]) && keyName.Length <= 7)
			{
				return keyName[keyName.Length - 1];
			}
			return keyName == "Space" ? ' ' : '\0';
		}
	}
}
