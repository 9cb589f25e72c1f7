/*
 * Drives the player's extinguisher. Holding the left mouse button sprays through the child Sprayer
 * and pushes the body away from the cursor, and holding R for over a second reloads the scene.
 * Heat added by fires fills the slider and slowly drains away. Passing the cap triggers the
 * explosion, which also stops the timer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Extinguisher : MonoBehaviour
{
    private const int LMB = 0;
    private const float MAX_HEAT = 1000f;

    private Sprayer sprayer;
    private Rigidbody2D body;
    [SerializeField]
    private Camera topCam;
    [SerializeField]
    private GameObject extinguisherModel;
    [SerializeField]
    private GameObject explosionParticles;
    [SerializeField]
    private Slider slider;
    [SerializeField]
    private TimeTracker timer;
    [SerializeField]
    private GameObject restartText;
    private float heat = 0f;
    private float rHeldTime;
	
	private void Start ()
    {
        sprayer = GetComponentInChildren<Sprayer>();
        body = GetComponent<Rigidbody2D>();
	}
	
	private void Update ()
    {
        if (Input.GetMouseButton(LMB))
        {
            sprayer.StartSpray();

            // Subtracting the cursor's world point from the body's position gives a direction
            // pointing away from the cursor, so spraying recoils the body backwards.
            Vector2 dir = (Vector2)transform.position - (Vector2)topCam.ScreenToWorldPoint(Input.mousePosition);
            dir = dir.normalized;

            body.AddForce(dir * 5f);
        }
        else
        {
            sprayer.StopSpray();
        }

        if (Input.GetKey(KeyCode.R))
        {
            rHeldTime += Time.deltaTime;

            // The counter resets whenever R is released, so only one continuous hold longer than a
            // second reloads the scene.
            if (rHeldTime > 1f)
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            rHeldTime = 0f;
        }

        // Heat drains at 20 per second and is clamped at zero, so a full slider at the 1000 cap
        // takes 50 seconds to empty.
        heat = Mathf.Max(heat - Time.deltaTime * 20f, 0f); //cool down
        slider.value = heat / MAX_HEAT;
	}

    public void AddHeat(float heat)
    {
        // The incoming amount is scaled by frame time, so the argument acts as a rate per second
        // rather than a one-off amount.
        this.heat += heat * Time.deltaTime;
        if (this.heat > MAX_HEAT)
            Explode();
    }

    public void Explode()
    {
        explosionParticles.SetActive(true);
        extinguisherModel.SetActive(false);
        timer.Stop();
        restartText.SetActive(true);
    }
}
