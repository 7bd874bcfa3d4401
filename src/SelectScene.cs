/*
 * Drives menu selection shared between one main object and several option objects. The main object
 * (IsMain) holds SelectLevel and counts down CD. Each option shows its first child only while
 * SelectLevel equals ThisLevel, and only that option reads its KeyNumber entries to move the
 * selection.
 */
using UnityEngine;

public class SelectScene : MonoBehaviour
{
    [Header("以下為本體記錄用")]

    public bool IsMain;
    public int SelectLevel;
    public float CD;
    public float KeyDelay;

    [Header("以下為子物件按鈕選項")]

    public SelectScene selectScene;
    public int ThisLevel;
    /// <summary>
    /// Each entry maps a key to the level it selects; Level 0 disables that key.
    /// </summary>
    public SelectSceneKey[] KeyNumber;
    public GameObject MoveSound;

    [System.Serializable]
    public class SelectSceneKey
    {
        public int Level;
        public KeyCode Key;
    }


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (IsMain)
        {
            if (CD > 0)
            {
                CD -= 1 * Time.deltaTime;
            }
        }

        else
        {


            if (selectScene.SelectLevel == this.ThisLevel && !this.transform.GetChild(0).gameObject.activeSelf)
            {
                this.transform.GetChild(0).gameObject.SetActive(true);
            }
            else if (selectScene.SelectLevel != this.ThisLevel && this.transform.GetChild(0).gameObject.activeSelf)
            {
                this.transform.GetChild(0).gameObject.SetActive(false);
            }

            if (!this.transform.GetChild(0).gameObject.activeSelf)
            {
                return;
            }

            ButtonMove();
        }
    }

    void ButtonMove()
    {
        for (int i = 0; i < KeyNumber.Length; i++)
        {
            if (Input.GetKeyDown(KeyNumber[i].Key))
            {
                if (KeyNumber[i].Level != 0)
                {
                    // Setting CD to KeyDelay blocks further moves for that long, as long as
                    // KeyDelay is above 0. It also stops the newly selected option from moving
                    // again if it updates later in the same frame while the key still reads as
                    // pressed.
                    if (selectScene.CD <= 0)
                    {
                        selectScene.SelectLevel = KeyNumber[i].Level;
                        SoundOn();
                        selectScene.CD = selectScene.KeyDelay;
                    }
                }

            }
        }

    }

    void SoundOn()
    {
        GameObject LevelMove;
        LevelMove = Instantiate(MoveSound);
        LevelMove.transform.parent = MoveSound.transform.parent;
        LevelMove.SetActive(true);
        Destroy(LevelMove, 0.5f);
    }
}
