/*
 * Plays a randomly chosen one-shot sound object at set points in an Animator state's playback.
 * Each frame Update reads layer 0's current state. For every entry in the two cue lists it
 * compares the state's tag, and its normalized time within the current loop, against the entry's
 * KeyWorld and TimeWhere. When a point is passed, the entry's soundOn flag is set and PASoundOn or
 * PArSoundOn clones one of three template objects, which is destroyed after half a second. The
 * flag is cleared before the point or outside the tagged state, so a cue plays once per loop.
 */
using UnityEngine;

public class PASound : MonoBehaviour
{
   
    /// <summary>
    /// Templates for the PASoundGroup_Number list; PASoundOn clones one at random, copying its
    /// parent, position and rotation.
    /// </summary>
    public GameObject sound01;
    public GameObject sound02;
    public GameObject sound03;
    /// <summary>
    /// Shared by PASoundOn and PArSoundOn; it holds only the latest draw and is overwritten on each
    /// call.
    /// </summary>
    int playNumber;
    /// <summary>
    /// Templates for the PASoundGroup_R_Number list, used by PArSoundOn the same way sound01 to
    /// sound03 are used by PASoundOn.
    /// </summary>
    public GameObject r_sound01;
    public GameObject r_sound02;
    public GameObject r_sound03;
   public PASoundGroup[] PASoundGroup_Number;
    public PASoundGroup_R[] PASoundGroup_R_Number;
    
    /// <summary>
    /// Whole number of completed loops of the current layer 0 state, so each cue is judged within
    /// the loop now playing rather than across the whole state.
    /// </summary>
    float AnimationPlayTurn;
    /// <summary>
    /// One cue: the state tag to match, the fraction of a loop after which to play, and a flag
    /// recording that the cue already fired in this loop.
    /// </summary>
    [System.Serializable]
    public class PASoundGroup
    {
        public string KeyWorld;
        public float TimeWhere;
        public bool soundOn;
    }
    /// <summary>
    /// Same layout as PASoundGroup, kept as a separate type for the second cue list.
    /// </summary>
    [System.Serializable]
    public class PASoundGroup_R
    {
        public string KeyWorld;
        public float TimeWhere;
        public bool soundOn;
    }
    private Animator animator;
    void Start()
    {

        // Update reads layer 0 of this Animator every frame, so the GameObject needs an Animator
        // component before the first Update.
        animator = GetComponent<Animator>();
    }
    void Update()
    {
        // Example: a normalizedTime of 2.5 gives 2, so a cue with TimeWhere 0.4 is compared
        // against 2.4 during the third loop.
        AnimationPlayTurn = Mathf.Floor (animator.GetCurrentAnimatorStateInfo(0).normalizedTime);
        
      
        for (int i = 0; i < PASoundGroup_Number.Length; i++) 
        {

            // With TimeWhere 0.4 and a normalizedTime of 2.5, the state is past 2.4 and the flag
            // is still false, so the flag is set and a sound plays once. Later frames in the same
            // loop fall into the next branch and do nothing.
            if (animator.GetCurrentAnimatorStateInfo(0).IsTag (PASoundGroup_Number[i].KeyWorld) && animator.GetCurrentAnimatorStateInfo(0).normalizedTime > PASoundGroup_Number[i].TimeWhere+AnimationPlayTurn && PASoundGroup_Number[i].soundOn==false) 
            {
                PASoundGroup_Number[i].soundOn=true;
                PASoundOn();
            }
            else if (animator.GetCurrentAnimatorStateInfo (0).IsTag (PASoundGroup_Number [i].KeyWorld) && animator.GetCurrentAnimatorStateInfo (0).normalizedTime > PASoundGroup_Number[i].TimeWhere+AnimationPlayTurn) 
            {
               
            }

            else if (animator.GetCurrentAnimatorStateInfo (0).IsTag (PASoundGroup_Number [i].KeyWorld) && animator.GetCurrentAnimatorStateInfo (0).normalizedTime < PASoundGroup_Number[i].TimeWhere +AnimationPlayTurn) 
            {

                // Before the point in the current loop the flag is cleared. At 3.1 the threshold
                // is 3.4, so the cue from the previous loop is rearmed and plays again after 3.4.
                // A time exactly equal to the threshold matches no branch and leaves the flag
                // unchanged.
                PASoundGroup_Number[i].soundOn=false;

            }
            else if (animator.GetCurrentAnimatorStateInfo (0).IsTag (PASoundGroup_Number [i].KeyWorld)==false) 
            {
                // Leaving the tagged state rearms the cue, so entering that state again plays the
                // sound again.
                PASoundGroup_Number[i].soundOn=false;

               
            }
        
        }

        // Same rules as the loop above, applied to the second list and played through PArSoundOn.
        for (int i = 0; i < PASoundGroup_R_Number.Length; i++)
        {

            if (animator.GetCurrentAnimatorStateInfo(0).IsTag(PASoundGroup_R_Number[i].KeyWorld) && animator.GetCurrentAnimatorStateInfo(0).normalizedTime > PASoundGroup_R_Number[i].TimeWhere + AnimationPlayTurn && PASoundGroup_R_Number[i].soundOn == false)
            {
                PASoundGroup_R_Number[i].soundOn = true;
                PArSoundOn();
            }
            else if (animator.GetCurrentAnimatorStateInfo(0).IsTag(PASoundGroup_R_Number[i].KeyWorld) && animator.GetCurrentAnimatorStateInfo(0).normalizedTime > PASoundGroup_R_Number[i].TimeWhere + AnimationPlayTurn)
            {

            }

            else if (animator.GetCurrentAnimatorStateInfo(0).IsTag(PASoundGroup_R_Number[i].KeyWorld) && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < PASoundGroup_R_Number[i].TimeWhere + AnimationPlayTurn)
            {

                PASoundGroup_R_Number[i].soundOn = false;

            }
            else if (animator.GetCurrentAnimatorStateInfo(0).IsTag(PASoundGroup_R_Number[i].KeyWorld) == false)
            {
                PASoundGroup_R_Number[i].soundOn = false;


            }

        }

    }


    void PASoundOn() 
    {
        // The integer overload excludes the upper bound, so the draw is 1, 2 or 3, each choosing
        // one template.
        playNumber = Random.Range(1,4);
        if (playNumber == 1)
        {
            // The clone joins the template's parent at its world position and rotation. It is
            // activated even if the template is inactive, and it is destroyed after half a second.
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
    void PArSoundOn()
    {
        // Draws 1, 2 or 3 as in PASoundOn, choosing among r_sound01 to r_sound03 with the same
        // copy, activate and half-second destroy steps.
        playNumber = Random.Range(1, 4);
        if (playNumber == 1)
        {
            GameObject copyObject = Instantiate(r_sound01);
            copyObject.transform.parent = r_sound01.transform.parent;
            copyObject.transform.position = r_sound01.transform.position;
            copyObject.transform.rotation = r_sound01.transform.rotation;
            copyObject.SetActive(true);
            Destroy(copyObject, 0.5f);


        }
        else if (playNumber == 2)
        {
            GameObject copyObject = Instantiate(r_sound02);
            copyObject.transform.parent = r_sound02.transform.parent;
            copyObject.transform.position = r_sound02.transform.position;
            copyObject.transform.rotation = r_sound02.transform.rotation;
            copyObject.SetActive(true);
            Destroy(copyObject, 0.5f);

        }
        else
        {
            GameObject copyObject = Instantiate(r_sound03);
            copyObject.transform.parent = r_sound03.transform.parent;
            copyObject.transform.position = r_sound03.transform.position;
            copyObject.transform.rotation = r_sound03.transform.rotation;
            copyObject.SetActive(true);
            Destroy(copyObject, 0.5f);

        }
    }
}
