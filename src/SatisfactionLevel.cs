using TMPro;
using UnityEngine;

public class SatisfactionLevel : MonoBehaviour
{
    public string[] SatisfiedStrings;
    public TextMeshProUGUI text;
    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
        int rating = FindObjectOfType<GoalTracker>().GetGoalRating();
        print(rating);
        text.text = SatisfiedStrings[rating];
    }
}
