// Small builders for the example's scenes: objects as the editor's scene files would hold them.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SceneKit
{
	public static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static GameObject At(this GameObject go, float x, float y, float z)
	{
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	public static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>A button wired as the inspector's onClick list would be; label adds a Text child.</summary>
	public static Button Button(string name, GameObject parent, UnityAction onClick = null, string label = null)
	{
		Button button = Add<Button>(name, parent);
		button.gameObject.AddComponent<Image>();
		if (label != null)
			Label("Text", button.gameObject, label);
		if (onClick != null)
			button.onClick.AddListener(onClick);
		return button;
	}

	public static Slider Slider(string name, GameObject parent)
	{
		return Add<Slider>(name, parent);
	}
}
