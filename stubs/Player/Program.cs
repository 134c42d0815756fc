// Stand-in for the Unity player: `dotnet run --project stubs/Player -- <scene>` builds the scene, runs frames
// in real time, prints the log, and reads commands from standard input (see Help).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		const string Help =
@"commands:
  click <path>            send OnClick to the object (NGUI's click)
  click <x> <y>           a click at a GUI point (GUI.Button), y down from the top; the mouse moves there
  type <path> <text>      type text into the UIInput at path
  key down|up <KeyCode>   press or release a key; key tap <KeyCode> presses it for one frame;
                          key hold <KeyCode> <seconds> presses it, runs that long, releases it
  mouse down|up <button>  mouse button 0, 1, 2;  mouse move <x> <y>  (screen pixels, y up)
  axis <name> <value>     set an input axis;  button <name> down|up
  wait <seconds>          run that much game time now
  show                    the active objects, with label texts, input values and sprite names
  gui                     what the last OnGUI pass drew
  quit";

		public static int Main(string[] args)
		{
			if (args.Length == 0 || !Scenes.All.ContainsKey(args[0]))
			{
				Console.WriteLine("usage: Player <" + string.Join("|", Scenes.All.Keys) + ">");
				return 2;
			}
			Console.OutputEncoding = Encoding.UTF8;
			var commands = new BlockingCollection<string>();
			var reader = new Thread(() => { string l; while ((l = Console.ReadLine()) != null) commands.Add(l); commands.Add("quit"); }) { IsBackground = true };
			reader.Start();
			Scenes.Load(args[0]);
			Engine.Step();
			Console.WriteLine("scene " + args[0] + " loaded; type 'help' for commands");
			while (true)
			{
				string cmd;
				while (commands.TryTake(out cmd))
				{
					if (cmd.Trim() == "quit") return 0;
					try { Execute(cmd.Trim()); }
					catch (Exception e) { Console.WriteLine("! " + e.Message); }
				}
				Engine.Step();
				Thread.Sleep((int)(Settings.FrameStep * 1000));
			}
		}

		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
		static GameObject Path(string p)
		{
			GameObject go = GameObject.Find(p);
			if (go == null) throw new ArgumentException("no active object at " + p);
			return go;
		}

		public static void Execute(string line)
		{
			string[] a = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) return;
			float n;
			switch (a[0])
			{
				case "help": Console.WriteLine(Help); break;
				case "click":
					if (a.Length == 3 && float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out n))
					{
						GUI.PendingClick = new Vector2(n, Num(a[2]));
						// Unity's Input.mousePosition is read-only, but the Input here lets a
						// command set it. It is in screen pixels with y up, so the GUI point's y
						// is flipped.
						Input.mousePosition = new Vector3(n, Screen.height - Num(a[2]), 0f);
					}
					else Path(line.Substring(6).Trim()).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
					break;
				case "type":
					// The path may hold spaces: the shortest prefix naming an object with a UIInput is the path.
					string rest = line.Substring(5).Trim();
					UIInput input = null;
					int cut = 0;
					while (input == null && cut < rest.Length)
					{
						cut = rest.IndexOf(' ', cut + 1);
						if (cut < 0) cut = rest.Length;
						GameObject go = GameObject.Find(rest.Substring(0, cut));
						if (go != null) input = go.GetComponent<UIInput>();
					}
					if (input == null) throw new ArgumentException("no active UIInput at the start of " + rest);
					input.value = cut < rest.Length ? rest.Substring(cut + 1) : "";
					break;
				case "key":
					string[] k = a[2].Split(' ');
					var key = (KeyCode)Enum.Parse(typeof(KeyCode), k[0], true);
					if (a[1] == "down") Input.Press(key);
					else if (a[1] == "up") Input.Release(key);
					else if (a[1] == "hold") { Input.Press(key); Execute("wait " + k[1]); Input.Release(key); }
					else { Input.Press(key); Engine.Step(); Input.Release(key); }
					break;
				case "mouse":
					if (a[1] == "move") { string[] xy = a[2].Split(' '); Input.mousePosition = new Vector3(Num(xy[0]), Num(xy[1]), 0f); }
					else if (a[1] == "down") Input.Press(KeyCode.Mouse0 + int.Parse(a[2]));
					else Input.Release(KeyCode.Mouse0 + int.Parse(a[2]));
					break;
				case "axis": Input.SetAxis(a[1], Num(a[2])); break;
				case "button": Input.SetButton(a[1], a[2] == "down"); break;
				case "wait":
					float until = Time.time + Num(a[1]);
					while (Time.time < until - 1e-4f) { Engine.Step(); Thread.Sleep(1); }
					break;
				case "show": Console.Write(Show()); break;
				case "gui": foreach (string d in GUI.Drawn) Console.WriteLine(d); break;
				default: Console.WriteLine("unknown command; type 'help'"); break;
			}
		}

		/// The active hierarchy, one object a line, with what its widgets show.
		public static string Show()
		{
			var sb = new StringBuilder();
			foreach (GameObject root in Engine.RootObjects()) Show(root.transform, 0, sb);
			return sb.ToString();
		}
		static void Show(Transform t, int depth, StringBuilder sb)
		{
			if (!t.gameObject.activeSelf) return;
			sb.Append(new string(' ', depth * 2)).Append(t.name);
			UIInput input = t.GetComponent<UIInput>();
			UILabel label = t.GetComponent<UILabel>();
			UISprite sprite = t.GetComponent<UISprite>();
			UITexture tex = t.GetComponent<UITexture>();
			UIToggle toggle = t.GetComponent<UIToggle>();
			if (input != null) sb.Append(" input=\"").Append(input.value).Append('"');
			if (label != null) sb.Append(" label=\"").Append(label.text).Append('"');
			if (sprite != null) sb.Append(" sprite=").Append(sprite.spriteName);
			if (tex != null && tex.mainTexture != null) sb.Append(" texture=").Append(tex.mainTexture.width).Append('x').Append(tex.mainTexture.height);
			if (toggle != null) sb.Append(" toggle=").Append(toggle.value);
			sb.AppendLine();
			foreach (Transform c in t) Show(c, depth + 1, sb);
		}
	}
}
