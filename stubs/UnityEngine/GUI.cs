// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI, which records what it shows. Not Unity's code; only what Super Grav calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public class Entry
		{
			public string kind;          // "Button" or "Label"
			public Rect rect;            // GUI coordinates: origin top-left, as passed
			public string text;
			public string controlName;   // from the SetNextControlName before it
		}

		public static List<Entry> entries = new List<Entry>();
		public static string focusedControl;
		static string nextControlName;
		static GUISkin skinValue;
		static Rect pressedRect;
		static string pressedText;

		public static GUISkin skin
		{
			get { if (skinValue == null) skinValue = new GUISkin(); return skinValue; }
			set { skinValue = value; }
		}

		public static void SetNextControlName(string name) { nextControlName = name; }
		public static void FocusControl(string name) { focusedControl = name; }

		// True when, this frame, the mouse button went up inside the rect of the button it went down on (as Unity's
		// hot control: a button drawn only after the press does not take the release).
		public static bool Button(Rect position, string text)
		{
			Record("Button", position, text);
			Vector3 mouse = Input.mousePosition;
			bool inside = position.Contains(new Vector2(mouse.x, Screen.height - mouse.y));
			if (Input.GetMouseButtonDown(0) && inside)
			{
				pressedRect = position;
				pressedText = text;
			}
			return Input.GetMouseButtonUp(0) && inside && pressedRect.Equals(position) && pressedText == text;
		}

		public static void Label(Rect position, string text) { Record("Label", position, text); }

		static void Record(string kind, Rect rect, string text)
		{
			entries.Add(new Entry { kind = kind, rect = rect, text = text, controlName = nextControlName });
			nextControlName = null;
		}

		internal static void BeginFrame()
		{
			entries.Clear();
			nextControlName = null;
			if (Input.GetMouseButtonDown(0)) pressedText = null;	// a new press ends the last one's hot control
		}

		internal static void ResetAll()
		{
			BeginFrame();
			focusedControl = null;
			skinValue = null;
			pressedText = null;
		}
	}

	public class GUISkin : Object
	{
		public GUIStyle button { get; set; } = new GUIStyle();
		public GUIStyle label { get; set; } = new GUIStyle();

		internal override Object CloneAsset()
		{
			var copy = (GUISkin)base.CloneAsset();
			copy.button = button.Copy();
			copy.label = label.Copy();
			return copy;
		}
	}

	public class GUIStyle
	{
		public GUIStyleState focused { get; set; } = new GUIStyleState();
		public RectOffset border { get; set; } = new RectOffset();
		public int fontSize { get; set; }

		internal GUIStyle Copy()
		{
			return new GUIStyle
			{
				focused = new GUIStyleState { background = focused.background },
				border = new RectOffset { left = border.left, right = border.right, top = border.top, bottom = border.bottom },
				fontSize = fontSize,
			};
		}
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
	}

	public class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
	}
}
