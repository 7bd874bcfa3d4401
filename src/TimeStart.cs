using UnityEngine;

/// <summary>
/// After TimeCountdown seconds, shows AimsObject, or hides it when CloseIt is set. This happens
/// once.
/// </summary>
public class TimeStart : MonoBehaviour
{
    public GameObject AimsObject;

    public float TimeCountdown;
    public bool CloseIt;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (TimeCountdown > 0.0f)
        {
            TimeCountdown = TimeCountdown - 1.0f * Time.deltaTime;
            

        }
        else 
        {
            if (CloseIt)
            {

                AimsObject.SetActive(false);

            }
            else
            {
                AimsObject.SetActive(true);

            }
            // Disabling the component stops Update, so the toggle happens only once.
            this.enabled = false;
        }
    }
}
