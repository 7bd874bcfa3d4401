using UnityEngine;

/// <summary>
/// The player's hit points. KidCtrl.Die reads HP, and KidSurrender sets it to 0.
/// </summary>
public class HpSystem : MonoBehaviour
{
    public int HP;
}
