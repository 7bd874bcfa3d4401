using UnityEngine;

public class BGMout : MonoBehaviour
{
    public AudioSource BGM;
    public float timedown;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Lowers volume by timedown per second; timedown 0.5 fades a full-volume track in 2 s.
        if (BGM.volume > 0)
        {
            BGM.volume -= timedown * Time.deltaTime;
        }
    }
}
