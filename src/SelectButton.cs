/*
 * When its key is pressed, shows a copy of AimsObject under the same parent for 10 seconds, unless
 * SelectOn is set.
 */
using UnityEngine;

public class SelectButton : MonoBehaviour
{
    public KeyCode select;
    public GameObject AimsObject;
    public bool SelectOn;
    public SelectScene selectScene;

    void Start()
    {
        // With SelectOn, sets the linked SelectScene's SelectLevel to 100 at start.
        if (SelectOn)
        {
            selectScene.SelectLevel = 100;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(select) && !SelectOn)
        {
            GameObject ButtonAims;
            ButtonAims = Instantiate(AimsObject);
            ButtonAims.transform.parent = AimsObject.transform.parent;
            ButtonAims.transform.localPosition = AimsObject.transform.localPosition;
            ButtonAims.transform.localScale = AimsObject.transform.localScale;
            ButtonAims.SetActive(true);
            Destroy(ButtonAims, 10f);
        }
    }
}
