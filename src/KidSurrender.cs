using UnityEngine;
using UnityEngine.SceneManagement;


public class KidSurrender : MonoBehaviour
{
    public HpSystem HpSystem;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // P sets HP to zero, and KidCtrl.Die handles the rest.
        if (Input.GetKeyDown(KeyCode.P))
        {
            HpSystem.HP = 0;
        }
    }
}
