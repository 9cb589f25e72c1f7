/*
 * Counts seconds since start and shows them, truncated to whole seconds, in the attached Text
 * until Stop disables the component and freezes the display.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeTracker : MonoBehaviour
{
    private Text text;
    private float time;

    private void Start ()
    {
        text = GetComponent<Text>();
    }
	
	private void Update ()
    {
        time += Time.deltaTime;
        text.text = "Survived for " + (int) time + " seconds";
	}

    public void Stop()
    {
        enabled = false;
    }
}
