using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds scene and prefab objects in code, as the editor would from scene files: a new object
/// under a parent, UI objects with a RectTransform, labels, images and wired buttons.
/// </summary>
public static class SceneKit
{
	public static GameObject obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		go.SetActive(active);
		return go;
	}

	public static T add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		return obj(name, parent, active).AddComponent<T>();
	}

	public static RectTransform ui(string name, Transform parent, bool active = true)
	{
		return add<RectTransform>(name, parent, active);
	}

	public static Text text(string name, Transform parent, string value = "", bool active = true)
	{
		Text t = add<Text>(name, parent, active);
		t.text = value;
		return t;
	}

	public static Image image(string name, Transform parent, bool active = true)
	{
		Image img = add<Image>(name, parent, active);
		img.sprite = new Sprite { name = name };
		return img;
	}

	public static Button button(string name, Transform parent, UnityAction onClick, bool active = true)
	{
		Button b = add<Button>(name, parent, active);
		if (onClick != null)
		{
			b.onClick.AddListener(onClick);
		}
		return b;
	}

	/// <summary>
	/// A root built inactive, so that every Awake runs on activation with its fields already set.
	/// </summary>
	public static GameObject root(string name)
	{
		return obj(name, null, false);
	}
}
