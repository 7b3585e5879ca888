// Stand-in for the Unity player: it does the host's part and no more. It creates the first scene's
// root object with the game's main behaviour, runs the engine stand-in's frame loop at 1/30 s and,
// since nothing is drawn, reads one command a line from standard input:
//   ui | look NAME | click PATH | press PATH | release PATH | wait SECONDS | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityPlayer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Player player = new Player();
			player.Boot();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line == "quit") break;
				if (line.Length == 0) continue;
				Console.WriteLine("> " + line);
				foreach (string s in player.Run(line)) Console.WriteLine(s);
			}
		}
	}

	/// <summary>The player's commands, also used by the tests.</summary>
	public class Player
	{
		public const float FrameTime = 1f / 30;

		/// <summary>Creates the root object with the main behaviour and runs the first 3 s.</summary>
		public void Boot()
		{
			// Prefabs are blank placeholders whose children appear on first look-up; the two prefabs
			// whose children the game walks before looking any up get them here, as the content the
			// player would load: CaseEffectRangeUI's 3x5 grid of cells "0".."14" and the combo icons
			// of a shelf box (StoreCaseBoxItemUI). So do the sizes the game reads from a prefab: the
			// fishing mini-game's 400 high background and 40 high target, which is drawn as an image.
			Transform peddle = Resources.Load<GameObject>("UI/MiniGameUI_type2").transform.Find("Panel/Panel/sld_peddle");
			((RectTransform)peddle.Find("bg")).sizeDelta = new Vector2(100, 400);
			((RectTransform)peddle.Find("img_target")).sizeDelta = new Vector2(100, 40);
			peddle.Find("img_target").gameObject.AddComponent<Image>();
			Transform grid = Resources.Load<GameObject>("UI/CaeEffectRangeUI").transform;
			for (int i = 0; i < 15; i++) grid.Find(i.ToString());
			Transform box = Resources.Load<GameObject>("UI/StoreCaseBoxItemUI").transform;
			foreach (string icon in new[] { "icon_profit", "icon_heat", "icon_support", "icon_pop" }) box.Find("img_combo/aniObj/" + icon);
			new GameObject("Main").AddComponent<GameMain>();
			Frames(3f);
		}

		/// <summary>Runs frames for that much game time, as fast as the machine goes.</summary>
		public void Frames(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < n; i++) EngineLoop.RunFrame(FrameTime);
		}

		public List<string> Run(string line)
		{
			int sp = line.IndexOf(' ');
			string cmd = sp < 0 ? line : line.Substring(0, sp);
			string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			try
			{
				switch (cmd)
				{
					case "ui": return Ui();
					case "look": return Look(arg);
					case "click": return new List<string> { Click(arg) };
					case "press":
					case "release": return new List<string> { Pointer(arg, cmd == "press") };
					case "wait":
						Frames(float.Parse(arg, CultureInfo.InvariantCulture));
						return new List<string>();
					default: return new List<string> { "unknown command: " + cmd };
				}
			}
			catch (Exception e)
			{
				// As in the engine, an exception in game code is reported and the player goes on.
				return new List<string> { "exception: " + e };
			}
		}

		/// <summary>The shown screens: active children of the layers under UIRoot.</summary>
		public List<string> Ui()
		{
			List<string> list = new List<string>();
			foreach (Transform screen in Screens()) list.Add(screen.name);
			return list;
		}

		/// <summary>Active Texts (path and text), Images (path, sprite name and anchored position) and Buttons (path, interactable) under screen NAME.</summary>
		public List<string> Look(string name)
		{
			List<string> list = new List<string>();
			Transform screen = FindScreen(name);
			if (screen == null)
			{
				list.Add("no screen " + name);
				return list;
			}
			foreach (Text t in screen.GetComponentsInChildren<Text>())
				list.Add("text   " + PathOf(t.transform) + " = " + t.text);
			foreach (Image i in screen.GetComponentsInChildren<Image>())
				list.Add("image  " + PathOf(i.transform) + " = " + (i.sprite == null ? "" : i.sprite.name)
					+ " at " + Mathf.RoundToInt(i.rectTransform.anchoredPosition.x) + "," + Mathf.RoundToInt(i.rectTransform.anchoredPosition.y));
			foreach (Button b in screen.GetComponentsInChildren<Button>())
				list.Add("button " + PathOf(b.transform) + (b.interactable ? "" : " (not interactable)"));
			return list;
		}

		/// <summary>Clicks the active Button at PATH, whose first segment is the screen name.</summary>
		public string Click(string path)
		{
			Transform t = At(path);
			Button b = null;
			if (t != null)
				foreach (Button c in t.GetComponentsInChildren<Button>())
					if (c.transform == t) b = c;
			if (b == null) return "no active button " + path;
			if (!b.interactable) return path + " is not interactable";
			b.onClick.Invoke();
			return "clicked " + path;
		}

		/// <summary>Sends pointer down (press) or up (release) to the handlers on the active object at PATH.</summary>
		public string Pointer(string path, bool down)
		{
			Transform t = At(path);
			if (t == null) return "no active object " + path;
			PointerEventData data = new PointerEventData(EventSystem.current);
			foreach (IEventSystemHandler h in t.GetComponentsInChildren<IEventSystemHandler>())
				if (((Component)h).transform == t)
				{
					if (down && h is IPointerDownHandler d) d.OnPointerDown(data);
					if (!down && h is IPointerUpHandler u) u.OnPointerUp(data);
				}
			return (down ? "pressed " : "released ") + path;
		}

		/// <summary>The active object at PATH, whose first segment is the screen name.</summary>
		Transform At(string path)
		{
			string[] parts = path.Split('/');
			Transform t = FindScreen(parts[0]);
			for (int i = 1; i < parts.Length && t != null; i++) t = ActiveChild(t, parts[i]);
			return t;
		}

		/// <summary>Active children of the layers under UIRoot, in sibling order.</summary>
		public List<Transform> Screens()
		{
			List<Transform> list = new List<Transform>();
			GameObject root = GameObject.Find("UIRoot");
			if (root == null) return list;
			for (int i = 0; i < root.transform.childCount; i++)
			{
				Transform layer = root.transform.GetChild(i);
				if (!layer.gameObject.activeSelf) continue;
				for (int j = 0; j < layer.childCount; j++)
					if (layer.GetChild(j).gameObject.activeSelf) list.Add(layer.GetChild(j));
			}
			return list;
		}

		Transform FindScreen(string name)
		{
			foreach (Transform s in Screens()) if (s.name == name) return s;
			return null;
		}

		// Looks only at existing children (Find on a placeholder would create the child);
		// "name#2" is the second active child of that name.
		static Transform ActiveChild(Transform t, string name)
		{
			int n = 1, sharp = name.LastIndexOf('#'), k;
			if (sharp > 0 && int.TryParse(name.Substring(sharp + 1), out k)) { n = k; name = name.Substring(0, sharp); }
			for (int i = 0; i < t.childCount; i++)
			{
				Transform c = t.GetChild(i);
				if (c.name == name && c.gameObject.activeSelf && --n == 0) return c;
			}
			return null;
		}

		// The segment of t in a path: its name, with #n when an earlier active sibling has the same name.
		static string Segment(Transform t)
		{
			int n = 1;
			for (int i = 0; t.parent != null && t.parent.GetChild(i) != t; i++)
				if (t.parent.GetChild(i).name == t.name && t.parent.GetChild(i).gameObject.activeSelf) n++;
			return n > 1 ? t.name + "#" + n : t.name;
		}

		static string PathOf(Transform t)
		{
			string path = Segment(t);
			// Up to the screen, whose parent is a layer under UIRoot.
			while (t.parent != null && t.parent.parent != null && t.parent.parent.name != "UIRoot")
			{
				t = t.parent;
				path = Segment(t) + "/" + path;
			}
			return path;
		}
	}
}
