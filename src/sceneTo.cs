/*
 * Sets cursor visibility at start, locking the cursor when hidden, and loads the scene named
 * sceneTO once TimeCountdown reaches zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class sceneTo : MonoBehaviour {

    public string sceneTO = "N/A";
    public float TimeCountdown;
    public bool mouseOn;

    // Use this for initialization
    void Start () {

        Cursor.visible = mouseOn;
        if (mouseOn == false)
        {
            Cursor.lockState = CursorLockMode.Locked;
        }

    }
	
	// Update is called once per frame
	void Update () {

        // Counts down by frame time, so the delay is in seconds.
        TimeCountdown = TimeCountdown - 1.0f * Time.deltaTime;
        if (TimeCountdown <= 0.0f) {

            SceneManager.LoadScene(sceneTO);

        }

		
	}
}
