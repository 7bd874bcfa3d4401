/*
 * Sets Time.timeScale to TimeFloat once at start, then disables itself.
 */
using UnityEngine;

public class TimeScale : MonoBehaviour
{

    [Header("時間倍率")] [Range(0f, 1f)] public float TimeFloat;


    void Start()
    {
        Time.timeScale = TimeFloat;
        enabled = false;
    }

    void Update()
    {
    }
}
