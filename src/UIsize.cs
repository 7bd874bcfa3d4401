using UnityEngine;

public class UIsize : MonoBehaviour
{
    public float baseW = 1280;
    public float baseH = 960;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Scales to the ratio of the screen to 1280x960. At 1920x1080 the scale is (1.5, 1.125).
        // It is recomputed every frame, so window resizes follow.
        transform.localScale = new Vector3(Screen.width / baseW, Screen.height / baseH, 1);

    }
}
