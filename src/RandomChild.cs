/*
 * Activates one randomly chosen child at start. It can avoid indices recorded in a shared
 * RamdomIdiotProof, so objects using it don't repeat a recent choice.
 */
using UnityEngine;

public class RandomChild : MonoBehaviour
{
    int getChild;
   
    public bool DoubleCheck;
    public RamdomIdiotProof RamdomIdiotProof;
    void Start()
    {
        // The index falls in [0, childCount). A match with Previous01, or with Previous02 when
        // DoubleCheck is set, draws again by calling Start once more.
        getChild = Random.Range(0,transform.childCount);
        if (this.RamdomIdiotProof!=null &&this.RamdomIdiotProof.Previous01== getChild) 
        {
            Start();

        }
        else if (this.RamdomIdiotProof != null && this.RamdomIdiotProof.Previous02 == getChild && DoubleCheck)
        {
            Start();
        }
        else
        {
            transform.GetChild(getChild).gameObject.SetActive(true);
            if (this.RamdomIdiotProof != null)
            {
                this.RamdomIdiotProof.Previous02 = this.RamdomIdiotProof.Previous01;
                this.RamdomIdiotProof.Previous01 = getChild;
            }

        }

      
    }
    
    

    // Update is called once per frame
    void Update()
    {
        
    }
}
