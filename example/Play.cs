// Reads the example's input events, one a line, and plays them on the engine stand-in.
using System;
using System.Globalization;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

public static class Play
{
	/// <summary>
	/// Parses with the invariant culture, so "1.5" reads the same under any locale; malformed text
	/// throws.
	/// </summary>
	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Throws instead of returning null, so a wrong path stops the run with the path in the
	/// message.
	/// </summary>
	static GameObject Find(string path)
	{
		GameObject go = EngineHost.Find(path);
		if (go == null)
			throw new ArgumentException("no object at " + path);
		return go;
	}

	/// <summary>Plays one line; false once it is "quit".</summary>
	public static bool Run(string line)
	{
		// Words are split on spaces with empties dropped. Blank lines and lines starting with "#"
		// are neither echoed nor given a frame.
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
			return true;
		Console.WriteLine("> " + line.Trim());
		switch (w[0])
		{
			case "click":
				GameObject go = Find(w[1]);
				Button button = go.GetComponent<Button>();
				// A click is taken only if the object is active in the hierarchy and its button is
				// interactable; otherwise it is logged as not taken. Both cases still end with one
				// frame.
				if (go.activeInHierarchy && button.interactable)
					button.onClick.Invoke();
				else
					Console.WriteLine("(not taken: " + w[1] + ")");
				break;
			case "press":
				Input.Press(new Vector3(F(w[1]), F(w[2]), 0));
				break;
			case "release":
				Input.Release(new Vector3(F(w[1]), F(w[2]), 0));
				break;
			case "axis":
				CnInputManager.SetAxis(w[1], F(w[2]));
				break;
			case "pinch":
				// Pinch runs its own frames, so it returns before the shared frame below.
				Pinch(F(w[1]));
				return true;
			case "call":
				int number;
				// With three words the message has no argument. A fourth word goes as an int when
				// it parses, such as "call Race SetLap 2", and otherwise as a string.
				if (w.Length < 4)
					Find(w[1]).SendMessage(w[2]);
				else if (int.TryParse(w[3], out number))
					Find(w[1]).SendMessage(w[2], number);
				else
					Find(w[1]).SendMessage(w[2], w[3]);
				break;
			case "trigger":
				// The first object gets a trigger event with the second object's collider.
				EngineHost.Trigger(Find(w[1]), Find(w[2]).GetComponent<Collider>());
				break;
			case "collide":
				EngineHost.Collide(Find(w[1]), Find(w[2]).GetComponent<Collider>());
				break;
			case "place":
				Transform moved = Find(w[1]).transform;
				// Moving from z 0 to z 30 gives a velocity of 30 along z.
				Vector3 to = new Vector3(F(w[2]), F(w[3]), F(w[4]));
				// As driving would: a body keeps the move's speed, taken over one second.
				if (moved.GetComponent<Rigidbody>() != null)
					moved.GetComponent<Rigidbody>().velocity = to - moved.position;
				moved.position = to;
				break;
			case "wait":
				// Wait advances the given seconds itself and adds no extra frame.
				EngineHost.Run(F(w[1]));
				return true;
			case "show":
				foreach (GameObject root in EngineHost.Roots)
					Show(root.transform);
				return true;
			case "quit":
				EngineHost.Quit();
				// Returning false ends Main's read loop.
				return false;
			default:
				throw new ArgumentException("unknown event: " + line);
		}
		// Every other handled event ends with exactly one frame.
		EngineHost.Frame();
		return true;
	}

	/// <summary>
	/// Two fingers on the touchpad spreading by dx: the first frame of a touch is skipped, the
	/// next one sees the spread while the touchpad reports the fingers moving.
	/// </summary>
	static void Pinch(float dx)
	{
		// The horizontal touch axis is saved, forced to 1 during the gesture, then restored.
		float axis = CnInputManager.GetAxis("HorizontalTouch");
		CnInputManager.SetAxis("HorizontalTouch", 1f);
		// The press sits at the midpoint of the two touches at x 300 and 500.
		Input.Press(new Vector3(400, 300, 0));
		Input.SetTouches(new Touch { position = new Vector2(300, 300) }, new Touch { position = new Vector2(500, 300) });
		EngineHost.Frame();
		// With dx 100 the fingers move to x 250 and 550 with deltas -50 and +50, so their spread
		// grows from 200 to 300.
		Input.SetTouches(new Touch { position = new Vector2(300 - dx / 2, 300), deltaPosition = new Vector2(-dx / 2, 0) },
			new Touch { position = new Vector2(500 + dx / 2, 300), deltaPosition = new Vector2(dx / 2, 0) });
		EngineHost.Frame();
		Input.SetTouches();
		CnInputManager.SetAxis("HorizontalTouch", axis);
		Input.Release(new Vector3(400, 300, 0));
		EngineHost.Frame();
	}

	static void Show(Transform t)
	{
		// Only activeSelf is checked, and an inactive object hides its whole subtree.
		if (!t.gameObject.activeSelf)
			return;
		Text text = t.GetComponent<Text>();
		if (text != null)
			Console.WriteLine(t.name + ": " + text.text);
		Button button = t.GetComponent<Button>();
		if (button != null)
			Console.WriteLine("[" + t.name + (button.interactable ? "]" : " (locked)]"));
		for (int i = 0; i < t.childCount; i++)
			Show(t.GetChild(i));
	}
}
