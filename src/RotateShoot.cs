using UnityEngine;

public class RotateShoot : MonoBehaviour
{
    public float rotate;
    private Vector3 rotateVector;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Adds rotate every frame, so spin speed depends on frame rate.
        rotateVector.x += rotate;
        // Wrapped to keep the angle from growing without bound.
        if (rotateVector.x>360)
        {
            rotateVector.x -= 360;
        }

        transform.localEulerAngles = rotateVector;
    }
}
