/*
 * Shows a spinning, fading slash effect while KidCtrl's weapon object is active. On the first
 * active frame it copies the template for the current attack (ground, air or crouch) under the
 * template's parent. On later frames it turns the first child and raises the material's
 * _AlphaCutoff, both scaled by AttackSpeed over 1.75, and when the weapon turns off the copy and
 * its material are destroyed.
 */
using UnityEngine;

public class KidSlash : MonoBehaviour
{
    public GameObject KidWeapon;
    public GameObject Slash;
    public GameObject Slash_jump;
    public GameObject Slash_under;
    private GameObject NowSlash;
    private Material SlashMaterial;
    private KidCtrl kidCtrl;
    private float AlphaCutoff;

    void Start()
    {
        kidCtrl = GetComponent<KidCtrl>();
    }

    // Update is called once per frame
    void Update()
    {
        if (KidWeapon.activeSelf)
        {

            if (NowSlash == null)
            {
                if (kidCtrl.AnimLV == 4 && kidCtrl.IsGround)
                {
                    NowSlash = Slash;
                }
                else if (kidCtrl.AnimLV == 4 && !kidCtrl.IsGround)
                {
                    NowSlash = Slash_jump;
                }
                else if (kidCtrl.AnimLV == 5)
                {
                    NowSlash = Slash_under;
                }

                // An AnimLV other than 4 or 5 spawns nothing, and the check repeats next frame.
                if (NowSlash == null)
                {
                    return;
                }
                GameObject SlashGo = Instantiate(NowSlash);
                SlashGo.transform.parent = NowSlash.transform.parent;
                SlashGo.transform.localPosition = NowSlash.transform.localPosition;
                SlashGo.transform.localEulerAngles = NowSlash.transform.localEulerAngles;
                SlashGo.transform.localScale = NowSlash.transform.localScale;
                NowSlash = SlashGo;
                SlashGo.SetActive(true);
                // Renderer.material returns a per-renderer copy, so fading it leaves the template
                // untouched.
                SlashMaterial = NowSlash.transform.GetChild(0).GetComponent<Renderer>().material;
            }
            else
            {
                NowSlash.transform.GetChild(0).transform.localEulerAngles += Vector3.up * 400 * Time.deltaTime * (kidCtrl.AttackSpeed / 1.75f);

                AlphaCutoff = SlashMaterial.GetFloat("_AlphaCutoff");

                // At AttackSpeed 1.75 the cutoff rises 2.5 per second and jumps to 1 once it would
                // reach 0.5; at AttackSpeed 3.5 the rate doubles to 5.
                if (AlphaCutoff + 2.5f * Time.deltaTime * (kidCtrl.AttackSpeed / 1.75f) < 0.5f)
                {
                    AlphaCutoff += 2.5f * Time.deltaTime * (kidCtrl.AttackSpeed / 1.75f);
                }
                else
                {
                    AlphaCutoff = 1f;
                }

                SlashMaterial.SetFloat("_AlphaCutoff", AlphaCutoff);

                // The texture x offset follows the cutoff: 0 at cutoff 0.25, 2.25 at cutoff 1.
                SlashMaterial.SetTextureOffset("_MainTex", (Vector2.right * AlphaCutoff * 3) - (Vector2.right * 0.75f));

            }
        }
        else
        {
            if (NowSlash != null)
            {
                // The material copy made for the renderer is not removed with the object.
                Destroy(SlashMaterial);
                Destroy(NowSlash);
            }
        }

    }
}
