/*
 * Wraps PlayerPrefs reads and writes for the game's saved values, with a load and a save method
 * per value under a fixed key. Keys never written read back as 0, 0.0 or an empty string, so a
 * fresh install starts with zero coins, multiplier 0, level 0 and no saved exit time.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerPrefsManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    #region Coins
    public int LoadCoinsAmount()
    {
        return PlayerPrefs.GetInt("COINS");

    }
    public void SaveCoinsAmount(int coins)
    {
        PlayerPrefs.SetInt("COINS", coins);
    }
    #endregion

    #region Multiplier
    public int LoadMultiplierValue()
    {
        return PlayerPrefs.GetInt("MULTIPLIER");
    }
    public void SaveMultiplierValue(int m)
    {
        PlayerPrefs.SetInt("MULTIPLIER", m);
    }
    #endregion

    #region SpinAmount
    public int LoadBestSpinAmount()
    {
        return PlayerPrefs.GetInt("BESTSPINAMOUNT");
    }
    public void SaveBestSpinAmount(int b)
    {
        PlayerPrefs.SetInt("BESTSPINAMOUNT", b);
    }
    #endregion

    #region SpinnerUnlocked
    /// <summary>
    /// Each spinner has its own key, made of the prefix followed by the index; for example, index 3
    /// uses SPINNERUNLOCKED3. The value reads 1 once SaveSpinnerUnlocked has run for that index and
    /// 0 before that.
    /// </summary>
    public int LoadSpinnerUnlocked(int index)
    {
        return PlayerPrefs.GetInt("SPINNERUNLOCKED" + index.ToString());
    }
    public void SaveSpinnerUnlocked(int index)
    {
        PlayerPrefs.SetInt("SPINNERUNLOCKED" + index.ToString(), 1);
    }
    #endregion

    #region SpinnerLevel
    public int LoadSpinnerLevel()
    {
        return PlayerPrefs.GetInt("SPINNERLEVEL");
    }
    public void SaveSpinnerLevel(int level)
    {
        PlayerPrefs.SetInt("SPINNERLEVEL", level);
    }

    /// <summary>
    /// The fill amount is a float kept under its own key, separate from the integer spinner level.
    /// </summary>
    public void SaveSpinnerLevelFillAmount(float fillAmount)
    {
        PlayerPrefs.SetFloat("SPINNERFILLAMOUNT", fillAmount);
    }
    public float LoadSpinnerLevelFillAmount()
    {
        return PlayerPrefs.GetFloat("SPINNERFILLAMOUNT");
    }

    #endregion

    #region SpeedLevel
    public int LoadSpeedLevel()
    {
        return PlayerPrefs.GetInt("SPEEDLEVEL");
    }
    public void SaveSpeedLevel(int s)
    {
        PlayerPrefs.SetInt("SPEEDLEVEL", s);
    }
    #endregion

    #region Grease
    public int LoadGreaseLevel()
    {
        return PlayerPrefs.GetInt("GREASELEVEL");
    }
    public void SaveGreaseLevel(int s)
    {
        PlayerPrefs.SetInt("GREASELEVEL", s);
    }
    #endregion

    #region Restless
    public int LoadRestlessLevel()
    {
        return PlayerPrefs.GetInt("RESTLESSLEVEL");
    }
    public void SaveRestlessLevel(int s)
    {
        PlayerPrefs.SetInt("RESTLESSLEVEL", s);
    }
    #endregion

    #region ExitTime
    /// <summary>
    /// The exit time is stored as text. RestlessEarningManager writes DateTime.ToBinary as a
    /// decimal string and reads it back with long.TryParse.
    /// </summary>
    public void SaveExitTime(string exitTime)
    {
        PlayerPrefs.SetString("EXITDATETIME", exitTime);
    }
    public string LoadExitTime()
    {
        return PlayerPrefs.GetString("EXITDATETIME");
    }


    #endregion
}
