// The start: does the Unity player's part for the game's scripts. It opens scene 0, makes each scene's
// behaviour, wires what the scene file would, calls Awake and Start, runs Update once a frame, opens the
// scene that a script asks for, and takes a player's typed commands from standard input:
//   click METHOD [PATH]   toggle PATH   type PATH = TEXT   load N
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game's scripts outside Unity, one scene at a time, and prints what each scene shows
/// after every command.
/// </summary>
public class Player
{
	/// <summary>
	/// Indexed by scene build index, so Load(n) makes behaviours[n]: 0 BeginGameButton, 1
	/// GameButton, 2 Room, 3 BattleBoundary, 4 BattleResult, 5 PersonCenter, 6 BattleAsk. Any other
	/// index throws IndexOutOfRangeException.
	/// </summary>
	static readonly Type[] behaviours =
		{ typeof(BeginGameButton), typeof(GameButton), typeof(Room), typeof(BattleBoundary), typeof(BattleResult), typeof(PersonCenter), typeof(BattleAsk) };
	// Scene 0's input fields and the label each one shows its text in.
	static readonly string[][] fields =
	{
		new[] { "Canvas/EnrolGB/password image", "Text password" },
		new[] { "Canvas/EnrolGB/account password image", "Text account" },
		new[] { "Canvas/EnterBG/password image", "Text password" },
		new[] { "Canvas/EnrolGB/name image", "Text name" },
		new[] { "Canvas/EnrolGB/account image", "Text account" },
		new[] { "Canvas/EnterBG/account image", "Text account" },
	};
	/// <summary>
	/// Null makes Print write nothing, which is how tests run scenes quietly.
	/// </summary>
	readonly TextWriter output;
	public MonoBehaviour behaviour;
	public int scene;

	public Player(TextWriter output = null)
	{
		this.output = output;
		// Opening scene 0 here means BeginGameButton's Awake and Start have already run when the
		// constructor returns.
		Load(0);
	}

	// The card art: blank placeholders, named after the card at each index StaticCard.stringchangeint gives.
	static Sprite[] Cards()
	{
		string[] ranks = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
		// Slot 0 is the "none" sprite. Slot i from 1 to 52 takes suit "&#$*"[(i-1)/13] and rank
		// (i-1)%13. For example, i = 23 gives (22)/13 = 1, so '#', and 22%13 = 9, so "10": "#10".
		Sprite[] cards = new Sprite[53];
		cards[0] = new Sprite { name = "none" };
		for (int i = 1; i < 53; i++)
			cards[i] = new Sprite { name = "&#$*"[(i - 1) / 13] + ranks[(i - 1) % 13] };
		return cards;
	}

	public void Load(int index)
	{
		// Clearing this stops a request left over from the previous scene from reopening a scene
		// straight after this load.
		SceneManager.requested = null;
		// Objects from the previous scene are dropped. GameObject.Find then makes fresh, empty
		// ones on first lookup.
		GameObject.scene.Clear();
		scene = index;
		behaviour = (MonoBehaviour)Activator.CreateInstance(behaviours[index]);
		if (behaviour is BeginGameButton begin)
		{
			// Each field's label is wired before Awake runs, so a text set on the field shows in
			// its label. Only the first three entries, which are the password fields, get a
			// Toggle.
			InputField[] inputs = Array.ConvertAll(fields, field => GameObject.Find(field[0] + "/InputField").GetComponent<InputField>());
			for (int i = 0; i < fields.Length; i++)
				inputs[i].textComponent = GameObject.Find(fields[i][0] + "/InputField/" + fields[i][1]).GetComponent<Text>();
			begin.input1 = inputs[0];
			begin.input2 = inputs[1];
			begin.input3 = inputs[2];
			begin.toggle1 = GameObject.Find(fields[0][0] + "/Toggle").GetComponent<Toggle>();
			begin.toggle2 = GameObject.Find(fields[1][0] + "/Toggle").GetComponent<Toggle>();
			begin.toggle3 = GameObject.Find(fields[2][0] + "/Toggle").GetComponent<Toggle>();
			begin.EnterBG = GameObject.Find("Canvas/EnterBG");
			begin.EnrolBG = GameObject.Find("Canvas/EnrolGB");
			begin.BeginButton = GameObject.Find("Canvas/BeginButton");
			begin.EnterButton = GameObject.Find("Canvas/EnterButton");
		}
		if (behaviour is BattleBoundary boundary)
			boundary.cardsprite = Cards();
		if (behaviour is PersonCenter center)
		{
			center.List = GameObject.Find("Canvas/List");
			center.Battle = GameObject.Find("Canvas/BattleAsk");
			center.Center = GameObject.Find("Canvas/Person");
			// Both page labels start at "1" before the script reads them.
			GameObject.Find("Canvas/List/page").GetComponent<Text>().text = "1";
			GameObject.Find("Canvas/BattleAsk/page").GetComponent<Text>().text = "1";
			GameObject.Find("Canvas/sign").GetComponent<InputField>().textComponent = GameObject.Find("Canvas/sign/Text").GetComponent<Text>();
		}
		if (behaviour is BattleAsk ask)
			ask.card = Cards();
		// Awake and Start come only after all wiring, in that order, so both see the references
		// the scene file would have set.
		Call("Awake");
		Call("Start");
	}

	void Call(string method)
	{
		// Public and non-public instance methods are found. A missing method is skipped through
		// ?., so a scene without Update still runs. The method must take no parameters.
		// DoNotWrapExceptions lets a script's exception reach the caller as is, not wrapped in
		// TargetInvocationException.
		behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
	}

	// Runs one typed command, then one frame: Update, and the scene a script asked for.
	public void Run(string line)
	{
		// Splits only at the first space, so the rest may hold paths with spaces. A bare word such
		// as "click" has no words[1] and throws.
		string[] words = line.Split(' ', 2);
		if (words[0] == "click")
		{
			string[] click = words[1].Split(' ', 2);
			// The selection is set before the call so that the script can read which button was
			// clicked, as in "click BattleAskButton Canvas/BattleAsk/ListContent/list1/Button".
			if (click.Length > 1) EventSystem.current.currentSelectedGameObject = GameObject.Find(click[1]);
			Call(click[0]);
		}
		else if (words[0] == "type")
		{
			// "type Canvas/sign = bye" gives path "Canvas/sign" and text "bye". Without " = ",
			// IndexOf gives -1 and Substring throws.
			int equals = words[1].IndexOf(" = ");
			GameObject.Find(words[1].Substring(0, equals)).GetComponent<InputField>().text = words[1].Substring(equals + 3);
		}
		else if (words[0] == "toggle")
		{
			Toggle toggle = GameObject.Find(words[1]).GetComponent<Toggle>();
			// A flip always changes the value, so listeners on onValueChanged always fire.
			toggle.isOn = !toggle.isOn;
		}
		else if (words[0] == "load")
			Load(int.Parse(words[1]));
		else
			throw new ArgumentException("unknown command: " + line);
		// Update runs once per command, including after "load", whose Awake and Start have already
		// run.
		Call("Update");
		// Load clears the request, but the new scene's Awake or Start may ask again, hence the
		// loop. Print runs first so the output shows the scene being left, before Load clears its
		// objects. The newly loaded scene gets no Update in this frame.
		while (SceneManager.requested is int next)
		{
			Print();
			Load(next);
		}
	}

	public void Print()
	{
		if (output == null) return;
		output.WriteLine("scene " + scene);
		// Objects come in the scene dictionary's order. Empty labels and missing sprites are left
		// out, so the output shows only what has content.
		foreach (GameObject found in GameObject.scene.Values)
		{
			foreach (Component component in found.GetComponents<Component>())
			{
				if (component is Text text && text.text != "")
					output.WriteLine("  " + found.path + ": \"" + text.text + "\"");
				if (component is InputField input)
					output.WriteLine("  " + found.path + ": input " + input.contentType + " \"" + input.text + "\"");
				if (component is Image image && image.sprite != null)
					output.WriteLine("  " + found.path + ": sprite " + image.sprite.name);
			}
			if (!found.activeSelf)
				output.WriteLine("  " + found.path + ": hidden");
		}
	}

	static void Main()
	{
		Player player = new Player(Console.Out);
		player.Print();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Blank lines are skipped without a frame.
			if (line.Trim() == "") continue;
			Console.WriteLine("> " + line);
			// A failing command prints its exception and the loop goes on. The scene is still
			// printed afterwards, as far as the command got.
			try
			{
				player.Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
			player.Print();
		}
	}
}
