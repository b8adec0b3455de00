/*
 * Runs a kill combo shown as a draining pie timer with a multiplier label. Each Increase refills
 * the timer, raises the multiplier and restarts a once-per-second Drain. Update slides the GUI in
 * while the timer runs. When the timer reaches zero, Update adds the points earned during the
 * combo times the multiplier and calls BeginSequence on coolExit. comboPoints is measured against
 * a baseline that is refreshed whenever no combo is running.
 */
using UnityEngine;

[System.Serializable]
public class Combo : MonoBehaviour
{
    public int comboLife;
    public Texture[] pieImages;
    public GUIText multiplierText;
    public GameObject coolExit;
    public int multiplier = 1;
    bool messageSent = true;
    int lastCombo;
    public PointsAndMoney PAndM;

    public int comboPoints;
    public int comboOverallStartPoints;
    
    public virtual void Start()
    {
        comboLife = 0;
    }

    public virtual void Increase()
    {
        // With 5 pie images this sets comboLife to 4, which Drain empties in about 4 s. The
        // multiplier starts at 1, so the first kill makes it 2.
        comboLife = pieImages.Length - 1;
        multiplier += 1;
        // CancelInvoke clears every pending invoke on this behaviour, so only one Drain schedule
        // is ever active.
        CancelInvoke();
        InvokeRepeating("Drain",1,1);
        guiTexture.texture = pieImages[comboLife];
    }
    
    public virtual void Drain()
    {
        if(comboLife > 0){
            comboLife -= 1;
            guiTexture.texture = pieImages[comboLife];
        }
    }
    
    public virtual void Kill()
    {
        if(!messageSent){
            lastCombo = multiplier;
            // Pays out the combo at once instead of waiting for the timer to run out.
            int points = comboPoints * multiplier;
            PAndM.IncreasePoints(points);
            coolExit.SendMessage("BeginSequence", lastCombo);
            messageSent = true;
            comboLife = 0;
        }
    }

    public virtual void Update()
    {
        if(comboLife < 1)
            comboOverallStartPoints = PAndM.points;

        if(comboLife > 0){
            // Cleared while the timer runs, so the payout below happens once when it reaches zero.
            messageSent = false;
            var newPosition = Mathf.Lerp(guiTexture.pixelInset.y, -64, 10 * Time.deltaTime);
            guiTexture.pixelInset = new Rect(guiTexture.pixelInset.x, newPosition, guiTexture.pixelInset.width, guiTexture.pixelInset.height);
        }

        else{
            if(!messageSent){
                lastCombo = multiplier;
                // With a baseline of 100, a score of 160 and a multiplier of 3, comboPoints is 60
                // and 180 is added.
                PAndM.points += comboPoints * multiplier;
                coolExit.SendMessage("BeginSequence", lastCombo);
                messageSent = true;
            }
            var newPosition = Mathf.Lerp(guiTexture.pixelInset.y, 10, 10 * Time.deltaTime);
            guiTexture.pixelInset = new Rect(guiTexture.pixelInset.x, newPosition, guiTexture.pixelInset.width, guiTexture.pixelInset.height);
        }

        if(comboLife == 0){
            multiplierText.text = "";
            lastCombo = multiplier;
            multiplier = 1;
        }
        else
            multiplierText.text = comboPoints + " X" + multiplier;
    
        // The combo display is hidden while the game is paused, that is while timeScale is 0.
        if(Time.timeScale == 0)
        {
            guiTexture.enabled = false;
            multiplierText.enabled = false;
        }
        else
        {
            guiTexture.enabled = true;
            multiplierText.enabled = true;
        }
        
        // Computed after the payout, so the score just added is taken up by the baseline on the
        // next frame.
        comboPoints = PAndM.points - comboOverallStartPoints;
    }
    
}
