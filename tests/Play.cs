// Drives the example's scenes as a player would: load, step frames, press keys, click.
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	/// <summary>A fresh start of the player at the named scene.</summary>
	public static void Load(string scene)
	{
		Host.Reset();
		Random.seed = 7;
		Scenes.Register();
		Host.LoadLevel(scene);
		Host.Frame();
	}

	public static GameObject Obj(string name) { return Host.FindAny(name); }

	public static T Get<T>(string name) where T : Component { return Host.FindAny(name).GetComponent<T>(); }

	/// <summary>A left click at a screen point (pixels, y up): down, up, and one frame after.</summary>
	public static void Click(float x, float y)
	{
		Input.SetMouse(x, y);
		Input.Click(0);
		Host.Frame();
		Host.Frame();
		Host.Frame();
	}

	/// <summary>Clicks the middle of a GUITexture.</summary>
	public static void Click(string name)
	{
		GUITexture gui = Get<GUITexture>(name);
		Click(gui.transform.position.x * Screen.width + gui.pixelInset.center.x, gui.transform.position.y * Screen.height + gui.pixelInset.center.y);
	}

	public static void Press(string key)
	{
		Input.Press(key);
		Host.Frame();
	}
}
