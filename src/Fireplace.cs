/*
 * Spawns copies of the fire object at this position at a shrinking interval, flinging each with a
 * random sideways and downward impulse.
 */
using UnityEngine;

public class Fireplace : MonoBehaviour {

    [SerializeField]
    private GameObject fire;
    private float timePerShot = 4f;
    /// <summary>
    /// This starts equal to the interval, so the first shot fires on the first frame.
    /// </summary>
    private float timePassed = 4f;
    private const float shotDistance = 7f;

    void Update ()
    {
        timePassed += Time.deltaTime;
        if (timePassed > timePerShot)
        {
            // Each shot shortens the interval only by one frame's duration, so shots speed up
            // slowly.
            timePerShot -= Time.deltaTime;
            timePassed = 0f;

            GameObject newObj = (GameObject) Instantiate(fire, transform.position, Quaternion.identity);
            newObj.SetActive(true);

            newObj.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-shotDistance, shotDistance), Random.Range(0f, -shotDistance)), ForceMode2D.Impulse);
        }
    }
}
