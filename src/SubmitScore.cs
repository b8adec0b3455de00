/*
 * Shows a final score read from PlayerPrefs and swaps the button's texture to match mouse state;
 * releasing the button passes the score to a JavaScript call in the hosting page and returns to
 * the first scene.
 */
using System;
using UnityEngine;

[Serializable]
public class SubmitScore : MonoBehaviour
{
    public int playerScore;

    public Texture clickedDown;

    public Texture rolledOver;

    public Texture normal;

    public GUITexture buttonGUI;

    public GUIText scoreText;

    public virtual void Start()
    {
        // GetInt returns 0 when the key is absent, so the label then reads "Final Score: 0".
        playerScore = PlayerPrefs.GetInt("PlayerScore");
        scoreText.text = "Final Score: " + playerScore;
    }

    public virtual void OnMouseDown()
    {
        buttonGUI.texture = clickedDown;
    }

    public virtual void OnMouseEnter()
    {
        buttonGUI.texture = rolledOver;
    }

    public virtual void OnMouseExit()
    {
        buttonGUI.texture = normal;
    }

    public virtual void OnMouseUp()
    {
        buttonGUI.texture = rolledOver;
        postScore(playerScore);
    }

    public virtual void postScore(int score)
    {
        Application.ExternalCall("kongregate.stats.submit", new object[] { "Leaderboards", score });
        // Scene index 0 loads right after the external call is issued.
        Application.LoadLevel(0);
    }
}
