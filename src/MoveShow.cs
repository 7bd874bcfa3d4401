using UnityEngine;

public class MoveShow : MonoBehaviour
{
    public float time;

    // Start is called before the first frame update
    void Start()
    {
        // Hidden by moving it 10000 up until the time runs out.
        transform.position += Vector3.up*10000;
    }

    // Update is called once per frame
    void Update()
    {
        if(time>0)
        {
            time-=1*Time.deltaTime;
        }
        else
        {
            transform.position -= Vector3.up * 10000;
            // Only this component is removed; the object stays in place.
            Destroy(this);
        }
    }
}
