/*
 * Reads the saved spinner level once, at Start, into the shared static spinnerLevel.
 */
using UnityEngine;

public class SpinnerShopManager : MonoBehaviour
{
    [Header("Managers")]
    public PlayerPrefsManager PPM;

    public static int spinnerLevel;

    // Use this for initialization
    void Start()
    {
        spinnerLevel = PPM.LoadSpinnerLevel();
    }
}
