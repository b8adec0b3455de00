/// <summary>
/// Each frame, copies PAndM's money value into the attached GUI text.
/// </summary>
[System.Serializable]
public class MoneyDisplay : UnityEngine.MonoBehaviour
{
    public PointsAndMoney PAndM;
    public virtual void Update()
    {
        // Empty-string concatenation turns the number into text.
        guiText.text = string.Empty + PAndM.money;
    }
}
