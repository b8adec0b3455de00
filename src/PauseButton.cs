using System;
using UnityEngine;

[Serializable]
public class PauseButton : MonoBehaviour
{
	public ButtonType buttonType;
	public GameObject pauseMenu;

	/// <summary>
	/// Play stops while the pause menu is open, as it does for the shop.
	/// </summary>
	public virtual void OnEnable()
	{
		Time.timeScale = 0.0f;
	}

	public virtual void OnDisable()
	{
		Time.timeScale = 1.0f;
	}

	public virtual void OnMouseUp()
	{
		if (buttonType == ButtonType.Resume) pauseMenu.SetActiveRecursively(false);
		if (buttonType == ButtonType.Quit) Application.Quit();
		if (buttonType == ButtonType.Fullscreen) Screen.fullScreen = !Screen.fullScreen;
	}
}
