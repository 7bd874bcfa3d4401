using UnityEngine;

/// <summary>
/// Game settings. KidCtrl reads CtrlType at Awake: 1 swaps the attack and jump keys.
/// </summary>
public class GameData : MonoBehaviour
{
    public int CtrlType;
}
