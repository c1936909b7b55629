/*
 * Runs the round cycle of the spinner game through a static State, with coins and multiplier kept
 * in static fields and saved through PlayerPrefsManager. Start loads coins and multiplier and
 * enters GAME. Update fills the multiplier bar from SpinnerControl.spinCounter. SetGameover turns
 * the round's spins into coins, raises the multiplier if the bar was full, and hands off to the
 * text, upgrade and shop managers. SpinnerControl.canSpin is set and cleared after short Invoke
 * delays rather than at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public enum State
    {
        GAME,
        GAMEOVER,
        SHOP
    }
    public static State GameState;

    [Header("Managers")]
    public TextManager TM;
    public PlayerPrefsManager PPM;
    public ShopManager SM;
    public UpgradeManager UM;

    [Header("Canvas Groups")]
    public CanvasGroup GAMEOVER_CG;

    [Header("Multiplier Management")]
    public static int multiplier;
    public Image MultiplierImage;
    float maxFill;

    [Header("Coins Management")]
    public static int COINS;

    [Header("Rate Options")]
    public string packageName;

    [Header("Sound Settings")]
    public GameObject SoundGameObject;
    public Image SoundImage;
    public Sprite SoundONSprite, SoundOFFSprite;
    bool soundON;

    // Use this for initialization
    void Start()
    {
        COINS = PPM.LoadCoinsAmount();
        SetGame();

        MultiplierImage.fillAmount = 0;
        multiplier = PPM.LoadMultiplierValue();
        SetMaxFill();

        TM.HideUpgradeFillAmountText();

        soundON = true;
    }

    // Update is called once per frame
    void Update()
    {
        // The bar is full once spinCounter reaches maxFill. With multiplier 1, maxFill is 50, so
        // 25 spins fill it halfway.
        MultiplierImage.fillAmount = SpinnerControl.spinCounter / maxFill;

        if(MultiplierImage.fillAmount == 1)
        {
            TM.ShowUpgradeFillAmountText();
        }
    }

    public void SetMaxFill()
    {
        // The spins needed double with each multiplier step: 0 needs 25, 1 needs 50, 2 needs 100.
        maxFill = (int)(25 * Mathf.Pow(2, multiplier));
    }
    public void SetNextMultiplier()
    {
        multiplier++;
        PPM.SaveMultiplierValue(multiplier);
        SetMaxFill();
        MultiplierImage.fillAmount = 0;
    }

    public void SetGame()
    {
        GameState = State.GAME;

        DisableCG(GAMEOVER_CG);

        // Resets the round's spin count and gameover flag before the texts are refreshed, so the
        // new round shows zero.
        SpinnerControl.spinCounter = 0;
        SpinnerControl.gameoverSet = false;
        TM.UpdateGameTexts();

        Invoke("CanSpinAfterSomeTime", 0.5f);
    }
    void CanSpinAfterSomeTime()
    {
        SpinnerControl.canSpin = true;
    }
    public void SetGameover()
    {
        GameState = State.GAMEOVER;

        EnableCG(GAMEOVER_CG);

        // A full bar raises the multiplier before coins are counted, so this round is paid at the
        // new rate. For example, with 30 spins and multiplier 1 going to 2, the round pays 30 × 4
        // = 120 coins.
        if(MultiplierImage.fillAmount == 1)
        {
            SetNextMultiplier();
        }

        TM.UpdateGameoverTexts();

        COINS += SpinnerControl.spinCounter * (int)Mathf.Pow(2, multiplier);
        PPM.SaveCoinsAmount(COINS);

        UM.CheckIfUpgradeAvailable();

        TM.HideUpgradeFillAmountText();

        SM.CloseShopPanelMethod();

        // canSpin is cleared 0.3 s after gameover, not immediately.
        Invoke("DisableSpinningAfterSomeTime", 0.3f);
    }
    void DisableSpinningAfterSomeTime()
    {
        SpinnerControl.canSpin = false;
    }

    public void SetShop()
    {
        GameState = State.SHOP;

        DisableCG(GAMEOVER_CG);
    }

    /// <summary>
    /// Toggles all three CanvasGroup fields together, so a hidden group is both invisible and
    /// ignores clicks.
    /// </summary>
    public void EnableCG(CanvasGroup cg)
    {
        cg.alpha = 1;
        cg.blocksRaycasts = true;
        cg.interactable = true;
    }
    public void DisableCG(CanvasGroup cg)
    {
        cg.alpha = 0;
        cg.interactable = false;
        cg.blocksRaycasts = false;
    }

    public void RateGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + packageName);
    }

    public void ChangeSoundState()
    {
        soundON = !soundON;

        if (soundON)
        {
            SoundImage.sprite = SoundONSprite;
            SoundGameObject.SetActive(true);
        }
        else if (!soundON)
        {
            SoundImage.sprite = SoundOFFSprite;
            SoundGameObject.SetActive(false);
        }
    }
}
