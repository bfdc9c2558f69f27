/*
 * Shows the score text, and after Fadeout fades it away.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{

    public UnityEngine.UI.Text speedText;

    private bool fading;

    // Use this for initialization
    void Start()
    {
        fading = false;
    }

    public void Fadeout()
    {
        fading = true;
    }

    public void UpdateUI() {
    	// This reads GameController.instance, so callers must run after that instance is set.
    	speedText.text = "Score: " + GameController.instance.Score;
    }

    void Update()
    {
        if (fading)
        {
            // Alpha drops by 1 per second down to 0, and the RGB is reset to white.
            speedText.color = new Color(1.0f, 1.0f, 1.0f, Mathf.Max(0, speedText.color.a - Time.deltaTime));
        }
    }
}
