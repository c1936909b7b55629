/*
 * Pays coins for time spent away from the game. Start compares the current time with the exit time
 * saved through PlayerPrefsManager. If a whole minute or more has passed, it shows the earnings
 * panel one second later and sets the static offlineEarningPanelActive flag. CollectCoins adds the
 * capped amount, saves coins and the current time, and clears the flag after 0.2 s. The exit time
 * is also saved every minute and on quit.
 */
using System;
using UnityEngine;

public class RestlessEarningManager : MonoBehaviour
{
    [Header("Managers")]
    public GameController GC;
    public PlayerPrefsManager PPM;
    public TextManager TM;

    [Header("Canvas Group")]
    public CanvasGroup EARNINGPANEL_CG;

    [Header("Settings")]
    public int maxEarnedCoins;

    DateTime exitDateTime, backDateTime;
    private int minutsElapsed;
    private int coinsEarned;

    public static bool offlineEarningPanelActive;

    // Use this for initialization
    void Start()
    {
        backDateTime = DateTime.Now;

        long temp;
        // A missing or unparsable value counts as leaving just now, so a first launch shows no
        // panel.
        if (long.TryParse(PPM.LoadExitTime(), out temp))
            exitDateTime = DateTime.FromBinary(temp);
        else
            exitDateTime = backDateTime;

        TimeSpan difference = backDateTime.Subtract(exitDateTime);

        // The cast truncates: 90 seconds away gives 1 minute, while 59 seconds, or a clock set
        // backwards, gives 0 or less and no panel.
        minutsElapsed = (int)difference.TotalMinutes;

        if (minutsElapsed > 0)
        {
            Invoke("ShowOfflinePanel", 1);
            offlineEarningPanelActive = true;
        }
        else
        {
            offlineEarningPanelActive = false;
            GC.DisableCG(EARNINGPANEL_CG);
        }

        InvokeRepeating("SaveTimeEachMinut", 1, 60);

    }

    void ShowOfflinePanel()
    {
        GC.EnableCG(EARNINGPANEL_CG);

        // Earnings are restlessMultiplier coins per minute, capped at maxEarnedCoins. For example,
        // multiplier 2 over 120 minutes gives 240, unless the cap is lower.
        coinsEarned = UpgradeManager.restlessMultiplier * minutsElapsed < maxEarnedCoins ? UpgradeManager.restlessMultiplier * minutsElapsed : maxEarnedCoins;

        TM.UpdateOfflinePanelTexts(coinsEarned);
    }

    public void CollectCoins()
    {
        GC.DisableCG(EARNINGPANEL_CG);

        GameController.COINS += coinsEarned;
        PPM.SaveCoinsAmount(GameController.COINS);

        // Storing the collection time resets the baseline, so the same absence is not paid again
        // on the next launch.
        exitDateTime = DateTime.Now;
        PPM.SaveExitTime(exitDateTime.ToBinary().ToString());

        TM.UpdateGameTexts();

        Invoke("EnableSpinning", 0.2f);
    }
    void SaveTimeEachMinut()
    {
        exitDateTime = DateTime.Now;
        PPM.SaveExitTime(exitDateTime.ToBinary().ToString());
    }
    void EnableSpinning()
    {
        offlineEarningPanelActive = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void SaveDateTime()
    {
        exitDateTime = DateTime.Now;
        PPM.SaveExitTime(exitDateTime.ToBinary().ToString());
    }
    private void OnApplicationQuit()
    {
        exitDateTime = DateTime.Now;
        PPM.SaveExitTime(exitDateTime.ToBinary().ToString());
    }
}
