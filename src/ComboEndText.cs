/*
 * Shows the final combo multiplier as opaque red "X" text with a sound when BeginSequence is
 * called. After 4 seconds, Update fades its alpha out.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ComboEndText : MonoBehaviour
{
    public bool fadingOut;

    public virtual IEnumerator BeginSequence(int multiplier)
	{
        audio.Play();
        Color color = guiText.material.color;
        color.a = 1;
        color.r = 1;
        color.b = 0;
        color.g = 0;
        guiText.material.color = color;
        fadingOut = false;
        guiText.text = "X" + multiplier;
        yield return  new WaitForSeconds(4);
        fadingOut = true;
    }
	
	public virtual void Update()
	{
        if(fadingOut){
            if(!(guiText.material.color.a <= 0)){
                // Fading 0.5 per second takes an alpha of 1 to zero in about 2 s.
                var newAlpha = guiText.material.color.a - .5f * Time.deltaTime;
            Color faded = guiText.material.color;
            faded.a = newAlpha;
            guiText.material.color = faded;
            }
        }
        else{
            // While not fading, the alpha is held at 1.
            if(!(guiText.material.color.a >= 1)){
                Color shown = guiText.material.color;
                shown.a = 1;
                guiText.material.color = shown;
            }
        }
    }
    
}
