using UnityEngine;

/// <summary>
/// Sets the player's input lock once at scene start, then switches itself off.
/// </summary>
public class KidEvent : MonoBehaviour
{
    public GameObject player;
    public bool EventOff;
    // Start is called before the first frame update
    void Start()
    {
        // EventOff true gives control to the player; otherwise input stays locked.
        if (EventOff)
        {
            player.GetComponent<KidCtrl>().StopPlayOn = false;
        }
        else
        {
            player.GetComponent<KidCtrl>().StopPlayOn = true;
        }
        enabled = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
