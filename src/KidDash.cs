/*
 * Spawns a dash hitbox while KidCtrl's dash is in its active part and removes it afterwards. The
 * copy is made from the DashAttack template under the same parent with the same local transform,
 * and NowAttack keeps at most one alive.
 */
using UnityEngine;

public class KidDash : MonoBehaviour
{
    private KidCtrl kidCtrl;
    private Animation playerAnimation;
    public GameObject DashAttack;
    private GameObject NowAttack;
    void Start()
    {
        kidCtrl = GetComponent<KidCtrl>();
        playerAnimation = kidCtrl.GetComponent<Animation>();
    }

    // Update is called once per frame
    void Update()
    {
        DashOn();

    }

    void DashOn()
    {
        // The active part is AnimLV 3 with dash time between 0 and 0.8, the same span in which
        // UnderAnim pushes forward.
        if (kidCtrl.AnimLV == 3 && NowAttack == null && playerAnimation["dash"].normalizedTime > 0 && playerAnimation["dash"].normalizedTime < 0.8f)
        {
            GameObject DashGo = Instantiate(DashAttack);
            DashGo.transform.parent = DashAttack.transform.parent;
            DashGo.transform.localPosition = DashAttack.transform.localPosition;
            DashGo.transform.localEulerAngles = DashAttack.transform.localEulerAngles;
            DashGo.transform.localScale = DashAttack.transform.localScale;
            NowAttack = DashGo;
            DashGo.SetActive(true);

        }
        else if (NowAttack != null)
        {
            if (kidCtrl.AnimLV != 3 || playerAnimation["dash"].normalizedTime == 0 || playerAnimation["dash"].normalizedTime >= 0.8f)
            {
                Destroy(NowAttack);
            }
        }
    }
}
