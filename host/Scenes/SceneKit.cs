// Super Grav host: the toolkit the scene builders use. The host plays Unity's part: it builds each scene in code
// as a Unity scene file would (GameObjects, the game's components, inspector-wired public fields) and runs the
// frames. As when Unity loads a scene, every object is first created inactive and fully wired, and only then
// activated (Finish), so that no Awake sees a half-wired object.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace SuperGrav.Host
{
	public sealed class SceneKit
	{
		readonly List<GameObject> roots = new List<GameObject>();
		readonly List<bool> rootStartsActive = new List<bool>();
		readonly List<Component> made = new List<Component>();

		// Shared placeholder art for this scene (Unity scenes share assets too).
		public readonly Sprite[] font = Placeholders.Font();
		public readonly Sprite[] digits = Placeholders.Sprites(10, 5, 8, "Digit");
		public readonly Sprite blank = Placeholders.Sprite(8, 8, "Blank");

		// A top-level scene object. It stays inactive until Finish (then active unless startActive is false, as an
		// object saved disabled in the scene). Inside Prefab(), a prefab root instead (an asset, active).
		public GameObject Root(string name, bool startActive = true)
		{
			GameObject go = new GameObject(name);
			if (!EngineLoop.creatingAssets)
			{
				go.SetActive(false);
				roots.Add(go);
				rootStartsActive.Add(startActive);
			}
			return go;
		}

		public GameObject Child(GameObject parent, string name, float x = 0, float y = 0, bool active = true)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, y, 0);
			if (!active)
			{
				go.SetActive(false);
			}
			return go;
		}

		public T Add<T>(GameObject go) where T : Component
		{
			T component = go.AddComponent(typeof(T)) as T;
			made.Add(component);
			return component;
		}

		// Builds a prefab asset (EngineLoop.creatingAssets): outside the scene, instantiated by the game.
		public T Prefab<T>(Func<T> build)
		{
			bool was = EngineLoop.creatingAssets;
			EngineLoop.creatingAssets = true;
			try
			{
				return build();
			}
			finally
			{
				EngineLoop.creatingAssets = was;
			}
		}

		public Camera MainCamera(GameObject go)
		{
			go.tag = "MainCamera";
			return Add<Camera>(go);
		}

		public SpriteRenderer Sr(GameObject parent, string name, Sprite sprite = null, float x = 0, float y = 0, bool active = true)
		{
			SpriteRenderer sr = Add<SpriteRenderer>(Child(parent, name, x, y, active));
			sr.sprite = sprite;
			return sr;
		}

		public SpriteRenderer[] Srs(GameObject parent, string name, int count, Sprite sprite = null)
		{
			SpriteRenderer[] srs = new SpriteRenderer[count];
			for (int i = 0; i < count; i++)
			{
				srs[i] = Sr(parent, name + i, sprite, i * 10);
			}
			return srs;
		}

		public AudioSource Audio(GameObject go, AudioClip clip = null)
		{
			AudioSource source = Add<AudioSource>(go);
			source.clip = clip;
			return source;
		}

		// A PixelText label with the scene font; its button-glyph sprites are blank placeholders.
		public PixelText Text(GameObject parent, string name, string text = "", float x = 0, float y = 0, int maxChars = 32, bool active = true)
		{
			PixelText pt = Add<PixelText>(Child(parent, name, x, y, active));
			pt.text = text;
			pt.maxChars = maxChars;
			pt.pixelFont = font;
			pt.color = Color.white;
			pt.delimiterColor = Color.white;
			pt.canShowSpecialButtons = true;	// button glyphs (å ∫ ≈ ¥ ç ∂ ® †) are drawn from the blank sprites
			Fill(pt);
			return pt;
		}

		// A ScoreOSD: nine digit sprites and the "points" title sprite as ten child SpriteRenderers.
		public ScoreOSD Score(GameObject parent, string name, float x = 0, float y = 0)
		{
			GameObject go = Child(parent, name, x, y);
			ScoreOSD score = Add<ScoreOSD>(go);
			score.spritesDigit = digits;
			score.spriteDigitSpacing = 6;
			for (int i = 0; i < 9; i++)
			{
				Sr(go, "Digit" + i, null, -6 * i);
			}
			Sr(go, "Points", blank);
			return score;
		}

		public TimeOSD Time(GameObject parent, string name, float x = 0, float y = 0)
		{
			TimeOSD time = Add<TimeOSD>(Child(parent, name, x, y));
			time.spritesDigit = digits;
			time.spriteColon = Placeholders.Sprite(3, 8, ":");
			time.spritePeriod = Placeholders.Sprite(3, 8, ".");
			time.spriteDigitHyphen = Placeholders.Sprite(5, 8, "-");
			time.spriteDigitSpacing = 6;
			Fill(time);
			return time;
		}

		// What a designer drags into the inspector for the art and sound references: every public Sprite,
		// AudioClip, Texture2D and Material field that is still null gets a blank placeholder, and every public
		// GameObject, SpriteRenderer, PixelText, ScoreOSD and TimeOSD field a child object of that name.
		// Arrays and references to other scene objects are wired by the builders; names in leaveNull stay null.
		public void Fill(Component component, params string[] leaveNull)
		{
			GameObject go = component.gameObject;
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (field.IsInitOnly || Array.IndexOf(leaveNull, field.Name) >= 0 || field.GetValue(component) != null)
				{
					continue;
				}
				Type type = field.FieldType;
				object value = null;
				if (type == typeof(Sprite)) value = NamedSprite(SpriteName(field.Name));
				else if (type == typeof(AudioClip)) value = Placeholders.Clip(field.Name);
				else if (type == typeof(Texture2D)) value = Placeholders.Texture(8, 8);
				else if (type == typeof(Material)) value = new Material();
				else if (type == typeof(GameObject)) value = Child(go, field.Name);
				else if (type == typeof(SpriteRenderer)) value = Sr(go, field.Name, NamedSprite(RendererName(field.Name)));
				else if (type == typeof(PixelText)) value = Text(go, field.Name);
				else if (type == typeof(ScoreOSD)) value = Score(go, field.Name);
				else if (type == typeof(TimeOSD)) value = Time(go, field.Name);
				if (value != null)
				{
					field.SetValue(component, value);
				}
			}
		}

		readonly Dictionary<string, Sprite> namedSprites = new Dictionary<string, Sprite>();

		// One blank 8x8 sprite per name in this scene (a button glyph, a result banner ...).
		public Sprite NamedSprite(string name)
		{
			if (!namedSprites.TryGetValue(name, out Sprite sprite))
			{
				sprite = Placeholders.Sprite(8, 8, name);
				namedSprites[name] = sprite;
			}
			return sprite;
		}

		// The placeholder sprite for field "spriteMissionComplete" is named "MissionComplete", so the screen dump
		// can say which sprite an OSD shows.
		static string SpriteName(string fieldName)
		{
			return fieldName.StartsWith("sprite", StringComparison.Ordinal) && fieldName.Length > 6 ? fieldName.Substring(6) : fieldName;
		}

		// The placeholder sprite first shown by renderer "srStarCompleted" is named "StarCompleted".
		static string RendererName(string fieldName)
		{
			return fieldName.StartsWith("sr", StringComparison.Ordinal) && fieldName.Length > 2 ? fieldName.Substring(2) : fieldName;
		}

		// Unity's serializer leaves no public string or array null: a scene gives "" and empty arrays, and
		// [Serializable] plain classes an instance (recursively for serialized structs and classes).
		static void ApplySerializerDefaults(object target, int depth)
		{
			if (target == null || depth > 4)
			{
				return;
			}
			foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (field.IsInitOnly || (field.Attributes & FieldAttributes.NotSerialized) != 0)
				{
					continue;
				}
				Type type = field.FieldType;
				object value = field.GetValue(target);
				if (type == typeof(string))
				{
					if (value == null) field.SetValue(target, string.Empty);
				}
				else if (type.IsArray)
				{
					if (value == null && type.GetArrayRank() == 1 && !type.GetElementType().IsArray)
					{
						field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
					}
				}
				else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				{
					if (value == null) field.SetValue(target, Activator.CreateInstance(type));
				}
				else if (typeof(Object).IsAssignableFrom(type) || type.IsPrimitive || type.IsEnum || type.IsGenericType)
				{
				}
				else if (type.IsValueType && Serializable(type) && type.Namespace == null)
				{
					ApplySerializerDefaults(value, depth + 1);
					field.SetValue(target, value); // boxed copy written back
				}
				else if (type.IsClass && Serializable(type) && type.Namespace == null)
				{
					if (value == null && type.GetConstructor(Type.EmptyTypes) != null)
					{
						value = Activator.CreateInstance(type);
						field.SetValue(target, value);
					}
					ApplySerializerDefaults(value, depth + 1);
				}
			}
		}

		static bool Serializable(Type type)
		{
			return (type.Attributes & TypeAttributes.Serializable) != 0;
		}

		// The scene is loaded: serializer defaults for every component made, then the roots are activated in
		// creation order (Awake runs as each becomes active).
		public void Finish()
		{
			foreach (Component component in made)
			{
				if (component is MonoBehaviour)
				{
					ApplySerializerDefaults(component, 0);
				}
			}
			for (int i = 0; i < roots.Count; i++)
			{
				if (rootStartsActive[i])
				{
					roots[i].SetActive(true);
				}
			}
		}
	}
}
