using UnityEngine;
using UnityEngine.SceneManagement;

public class LookAt : MonoBehaviour
{
    public Transform target;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Turns this object's forward axis toward the target every frame.
        transform.LookAt(target);
    }
}
