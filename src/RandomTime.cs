/*
 * Repeatedly clones its first child at random intervals, and can destroy each clone after LifeTime
 * seconds.
 */
using UnityEngine;

public class RandomTime : MonoBehaviour
{
    public float CopyTime;
    public Vector2 TimeRange;
    public float LifeTime;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (CopyTime <= 0.0f)
        {
            CopyOn();
            // The float overload returns a value between TimeRange.x and TimeRange.y. A CopyTime
            // of 0 at start makes a clone on the first frame.
            CopyTime = Random.Range(TimeRange.x, TimeRange.y);

        }
        else
        {
            CopyTime = CopyTime - 1.0f * Time.deltaTime;
        }
    }

    void CopyOn() 
    {
        GameObject copyObject = Instantiate(transform.GetChild(0).gameObject);
        copyObject.transform.parent = transform.GetChild(0).gameObject.transform.parent;
        copyObject.transform.localPosition = transform.GetChild(0).gameObject.transform.localPosition;
        copyObject.transform.localScale = transform.GetChild(0).gameObject.transform.localScale;
        copyObject.SetActive(true);
        // A LifeTime of zero keeps the clone indefinitely.
        if (LifeTime != 0.0f) 
        {
            Destroy(copyObject, LifeTime);

        }

    }
}
