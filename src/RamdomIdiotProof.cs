using UnityEngine;

/// <summary>
/// Shared history of the last two child indices picked by RandomChild. -1 means no pick yet, since
/// indices start at 0.
/// </summary>
public class RamdomIdiotProof : MonoBehaviour
{
    public int Previous01=-1;
    public int Previous02=-1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
