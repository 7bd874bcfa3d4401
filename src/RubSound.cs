/*
 * Plays one of three randomly chosen sound objects when an Animator state with a matching tag
 * reaches set points in its playback. Each frame Update reads layer 0 and compares the normalized
 * time of each RubSoundGroup against its TimeWhere, offset by the number of completed loops. Once
 * the point is passed it calls SoundOn and marks the entry with soundOn. The mark stays until
 * playback falls back before the point or leaves the tagged state.
 */
using UnityEngine;

public class RubSound : MonoBehaviour
{
    public GameObject sound01;
    public GameObject sound02;
    public GameObject sound03;
    int playNumber;
    [System.Serializable]
    public class RubSoundGroup
    {
        public string KeyWorld;
        public float TimeWhere;
        public bool soundOn;
    }
    private Animator animator;
    public RubSoundGroup[] RubSoundNumber;
    /// <summary>
    /// Floor of normalizedTime. For example, 1.7 gives 1, so a TimeWhere of 0.5 is checked against
    /// 1.5 during the second loop.
    /// </summary>
    float AnimationPlayTurn;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        AnimationPlayTurn = Mathf.Floor(animator.GetCurrentAnimatorStateInfo(0).normalizedTime);


        for (int i = 0; i < RubSoundNumber.Length; i++)
        {

            // soundOn stops the cue from playing on every frame after the point is passed, so it
            // fires once per loop.
            if (animator.GetCurrentAnimatorStateInfo(0).IsTag(RubSoundNumber[i].KeyWorld) && animator.GetCurrentAnimatorStateInfo(0).normalizedTime > RubSoundNumber[i].TimeWhere + AnimationPlayTurn && RubSoundNumber[i].soundOn == false)
            {
                RubSoundNumber[i].soundOn = true;
                SoundOn();
            }
            else if (animator.GetCurrentAnimatorStateInfo(0).IsTag(RubSoundNumber[i].KeyWorld) && animator.GetCurrentAnimatorStateInfo(0).normalizedTime > RubSoundNumber[i].TimeWhere + AnimationPlayTurn)
            {

            }

            else if (animator.GetCurrentAnimatorStateInfo(0).IsTag(RubSoundNumber[i].KeyWorld) && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < RubSoundNumber[i].TimeWhere + AnimationPlayTurn)
            {

                // Rearms the cue for the next loop. A time exactly at the threshold changes
                // nothing.
                RubSoundNumber[i].soundOn = false;

            }
            else if (animator.GetCurrentAnimatorStateInfo(0).IsTag(RubSoundNumber[i].KeyWorld) == false)
            {
                RubSoundNumber[i].soundOn = false;


            }

        }

    }
    void SoundOn()
    {
        // Integer draw of 1, 2 or 3. Each clone copies its template's parent, position and
        // rotation and is destroyed after 0.5 seconds.
        playNumber = Random.Range(1, 4);
        if (playNumber == 1)
        {
            GameObject copyObject = Instantiate(sound01);
            copyObject.transform.parent = sound01.transform.parent;
            copyObject.transform.position = sound01.transform.position;
            copyObject.transform.rotation = sound01.transform.rotation;
            copyObject.SetActive(true);
            Destroy(copyObject, 0.5f);


        }
        else if (playNumber == 2)
        {
            GameObject copyObject = Instantiate(sound02);
            copyObject.transform.parent = sound02.transform.parent;
            copyObject.transform.position = sound02.transform.position;
            copyObject.transform.rotation = sound02.transform.rotation;
            copyObject.SetActive(true);
            Destroy(copyObject, 0.5f);

        }
        else
        {
            GameObject copyObject = Instantiate(sound03);
            copyObject.transform.parent = sound03.transform.parent;
            copyObject.transform.position = sound03.transform.position;
            copyObject.transform.rotation = sound03.transform.rotation;
            copyObject.SetActive(true);
            Destroy(copyObject, 0.5f);

        }
    }
}
