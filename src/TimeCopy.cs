/*
 * Spawns one copy of AimsObject, either after TimeCountdown seconds pass in Update or at once when
 * CopyIt is called, then disables itself. isUI is checked first, then withThis, then the default,
 * to decide how the copy is placed. A nonzero LifeTime schedules the copy's destruction.
 */
using UnityEngine;

public class TimeCopy : MonoBehaviour
{
    public GameObject AimsObject;

    /// <summary>
    /// Counted down in seconds by Update; once it reaches zero or below, the copy is made on that
    /// frame.
    /// </summary>
    public float TimeCountdown;
    public float LifeTime;
    public bool isUI;
    /// <summary>
    /// While this is true, Update returns before counting, so only CopyIt produces the copy.
    /// </summary>
    public bool functionOn;
    /// <summary>
    /// The Inspector header labels withThis, which places the copy at this object's position
    /// instead of the template's.
    /// </summary>
    [Header("出生點改為造物主位置")]
    public bool withThis;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (functionOn)
        {
            return;
        }
        if (TimeCountdown > 0.0f)
        {
            TimeCountdown = TimeCountdown - 1.0f * Time.deltaTime;


        }
        else 
        {
            if (isUI)
            {
                // UI mode copies local position and scale under the template's parent, so the copy
                // sits relative to that same parent.
                GameObject copyObject = Instantiate(AimsObject);
                copyObject.transform.parent = AimsObject.transform.parent;
                copyObject.transform.localPosition = AimsObject.transform.localPosition;
                copyObject.transform.localScale = AimsObject.transform.localScale;
                copyObject.SetActive(true);
                if (LifeTime != 0.0f)
                {
                    Destroy(copyObject, LifeTime);

                }
            }
            else if (withThis)
            {
                // No parent is assigned here, so the copy stays at the scene root and only its
                // world position is set to this object's.
                GameObject copyObject = Instantiate(AimsObject);
                copyObject.transform.position = this.gameObject.transform.position;
                copyObject.SetActive(true);
                if (LifeTime != 0.0f)
                {
                    Destroy(copyObject, LifeTime);

                }

            }
            else
            {
                GameObject copyObject = Instantiate(AimsObject);
                copyObject.transform.parent = AimsObject.transform.parent;
                copyObject.transform.position = AimsObject.transform.position;
                copyObject.transform.rotation = AimsObject.transform.rotation;
                copyObject.SetActive(true);
                if (LifeTime != 0.0f)
                {
                    Destroy(copyObject, LifeTime);

                }
            }


            // Disabling the component stops Update, so the spawn happens once.
            this.enabled = false;
        }
    }
    public void CopyIt()
    {
        if (isUI)
        {
            GameObject copyObject = Instantiate(AimsObject);
            copyObject.transform.parent = AimsObject.transform.parent;
            copyObject.transform.localPosition = AimsObject.transform.localPosition;
            copyObject.transform.localScale = AimsObject.transform.localScale;
            copyObject.SetActive(true);
            if (LifeTime != 0.0f)
            {
                Destroy(copyObject, LifeTime);

            }
        }
        else if (withThis)
        {
            GameObject copyObject = Instantiate(AimsObject);
            copyObject.transform.position = this.gameObject.transform.position;
            copyObject.SetActive(true);
            if (LifeTime != 0.0f)
            {
                Destroy(copyObject, LifeTime);

            }

        }
        else
        {
            GameObject copyObject = Instantiate(AimsObject);
            copyObject.transform.parent = AimsObject.transform.parent;
            copyObject.transform.position = AimsObject.transform.position;
            copyObject.transform.rotation = AimsObject.transform.rotation;
            copyObject.SetActive(true);
            if (LifeTime != 0.0f)
            {
                Destroy(copyObject, LifeTime);

            }
        }


        // Also disables the component, so a pending countdown no longer spawns a second copy.
        this.enabled = false;
    }
}
