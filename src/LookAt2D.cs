using UnityEngine;

public class LookAt2D : MonoBehaviour
{
    public Transform target;
    private Vector3 NewPoint;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The target is projected onto this object's own z plane before turning toward it.
        NewPoint.x=target.position.x;
        NewPoint.y=target.position.y;
        NewPoint.z=transform.position.z;
        transform.LookAt(NewPoint);
    }
}
