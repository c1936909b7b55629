/*
 * Formats game state into UI Text labels: live speed, spins and multiplier, game-over totals, shop
 * upgrade levels and prices, and offline earnings. Values come from static fields on
 * SpinnerControl, GameController, SpinnerShopManager and UpgradeManager, plus saved amounts read
 * through PPM. Each method shows only what those fields hold when it is called. Speed, spins and
 * multiplier refresh every frame, while every other label changes only when another component
 * calls the matching method. Amounts of 1000 or more are shown in thousands with a "k" suffix.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextManager : MonoBehaviour
{	
	[Header("Managers")]
	public PlayerPrefsManager PPM;

	[Header("GAME TEXTS")]
	public Text SpeedometerText, CoinsText, SpinsText, MultiplierText, SwipesLeftText, UpgradeFillAmountText, SpinnerLevelText;

	[Header("GAMEOVER TEXTS")]
	public Text SpinsAmountText, BestSpinsAmountText, RewardAmount, MultiplierGameoverText, CoinsToCollectText;

	[Header("SHOP PANEL SPEED TEXTS")]
	public Text SpeedLevelText, ActualSpeedText, UpgradeSpeedText, UpgradeSpeedPriceText;

	[Header("SHOP PANEL GREASE TEXTS")]
	public Text GreaseLevelText, ActualGreaseText, UpgradeGreaseText, UpgradeGreasePriceText;

	[Header("SHOP PANEL RESTLESS TEXTS")]
	public Text RestlessLevelText, ActualRestlessText, UpgradeRestlessText, UpgradeRestlessPriceText, EarnEachMinuteText;

	[Header("OFFLINE PANEL TEXTS")]
	public Text CoinsEarnedOfflineText, CoinsEarnedOfflineButtonText;

    /// <summary>
    /// Sets the coin label from the saved coins, and leaves the swipes-left label blank until
    /// UpdateGameTexts runs.
    /// </summary>
    void Start()
    {
        if(PPM.LoadCoinsAmount() >= 1000)
		{
			float NewScore = PPM.LoadCoinsAmount();
			// The "###.#" pattern keeps at most one decimal and drops an empty fraction, so 1000
			// gives "1k", 12345 gives "12.3k", and 1999 rounds to "2k".
			CoinsText.text = (NewScore/1000f).ToString("###.#") + "k";
		}
		else
		{
			CoinsText.text = string.Empty + PPM.LoadCoinsAmount();
		}

		SwipesLeftText.text = string.Empty;
    }

	/// <summary>
	/// Runs every frame because these readouts follow spinner state that changes continuously.
	/// </summary>
	void Update()
	{	
		SpeedometerText.text = SpinnerControl.angularVelocity + " /min";
		SpinsText.text = "SPINS: " + SpinnerControl.spinCounter;
		// The multiplier is an exponent of two, so a value of 3 shows "x8".
		MultiplierText.text = "x" + Mathf.Pow(2, GameController.multiplier);
	}

	public void UpdateGameTexts()
	{
		SwipesLeftText.text = "SWIPES LEFT: " + SpinnerControl.swipesLeft;

		if(PPM.LoadCoinsAmount() >= 1000)
		{
			float NewScore = PPM.LoadCoinsAmount();
			CoinsText.text = (NewScore/1000f).ToString("###.#") + "k";
		}
		else
		{
			CoinsText.text = string.Empty + PPM.LoadCoinsAmount();
		}		
	}	

	public void ShowUpgradeFillAmountText()
	{
		UpgradeFillAmountText.text = "UPGRADE !";
	}
	
	public void HideUpgradeFillAmountText()
	{
		UpgradeFillAmountText.text = string.Empty;
	}

	/// <summary>
	/// Reads the live spin counter and multiplier, so the summary reflects whatever they hold at
	/// the moment of the call.
	/// </summary>
	public void UpdateGameoverTexts()
	{
		if(SpinnerControl.spinCounter >= 1000)
		{
			float NewScore = SpinnerControl.spinCounter;
			SpinsAmountText.text = (NewScore/1000f).ToString("###.#") + "k";
		}
		else
		{
			SpinsAmountText.text = string.Empty + SpinnerControl.spinCounter;
		}

		BestSpinsAmountText.text = "BEST: " + PPM.LoadBestSpinAmount();

		// Copies the text that was just formatted, so it must run after SpinsAmountText is set.
		RewardAmount.text = SpinsAmountText.text;

		MultiplierGameoverText.text = "x" + Mathf.Pow(2, GameController.multiplier);

		// Coins to collect are spins times 2 to the power of the multiplier, so 600 spins at
		// multiplier 1 gives 1200, shown as "1.2k".
		if(SpinnerControl.spinCounter * (int)Mathf.Pow(2, GameController.multiplier) >= 1000)
		{
			float FinalSpins = SpinnerControl.spinCounter * (int)Mathf.Pow(2, GameController.multiplier);
			CoinsToCollectText.text = (FinalSpins/1000f).ToString("###.#") + "k";
		}
		else
		{
			CoinsToCollectText.text = string.Empty + SpinnerControl.spinCounter * (int)Mathf.Pow(2, GameController.multiplier);
		}
	}

	public void UpdateSpinnerLevelText()
	{		
		SpinnerLevelText.text = "LEVEL: " + SpinnerShopManager.spinnerLevel;
	}

	/// <summary>
	/// Reads the values that UpgradeManager computes, so calling it before they are set shows stale
	/// figures.
	/// </summary>
	public void UpdateSpeedUpgradeTexts()
	{		
		SpeedLevelText.text = "SPINNER SPEEDER (" + UpgradeManager.speedLevel + ")";
		ActualSpeedText.text = UpgradeManager.speedMultiplier + string.Empty;
		UpgradeSpeedText.text = UpgradeManager.nextSpeedMultiplier + string.Empty;
		
		if(UpgradeManager.speedUpgradePrice >= 1000)
		{
			float NewScore = UpgradeManager.speedUpgradePrice;
			UpgradeSpeedPriceText.text = (NewScore/1000f).ToString("###.#") + "k";
		}
		else
		{
			UpgradeSpeedPriceText.text = string.Empty + UpgradeManager.speedUpgradePrice;
		}
	}

	public void UpdateGreaseUpgradeTexts()
	{		
		GreaseLevelText.text = "GREASE THE WHEELS (" + UpgradeManager.greaseLevel + ")";
		ActualGreaseText.text = UpgradeManager.greaseMultiplier + string.Empty;
		UpgradeGreaseText.text = UpgradeManager.nextGreaseMultiplier + string.Empty;
		
		if(UpgradeManager.greaseUpgradePrice >= 1000)
		{
			float NewScore = UpgradeManager.greaseUpgradePrice;
			UpgradeGreasePriceText.text = (NewScore/1000f).ToString("###.#") + "k";
		}
		else
		{
			UpgradeGreasePriceText.text = string.Empty + UpgradeManager.greaseUpgradePrice;
		}
	}

	public void UpdateRestlessUpgradeTexts()
	{		
		RestlessLevelText.text = "RESTLESS EARNER (" + UpgradeManager.restlessLevel + ")";
		// The restless multiplier is presented as the number of coins earned for each offline
		// minute.
		EarnEachMinuteText.text = "EARN " + UpgradeManager.restlessMultiplier + " COINS WHEN OFFLINE,\nEACH MINUTE!";
		ActualRestlessText.text = UpgradeManager.restlessMultiplier + string.Empty;
		UpgradeRestlessText.text = UpgradeManager.nextRestlessMultiplier + string.Empty;
		
		if(UpgradeManager.restlessUpgradePrice >= 1000)
		{
			float NewScore = UpgradeManager.restlessUpgradePrice;
			UpgradeRestlessPriceText.text = (NewScore/1000f).ToString("###.#") + "k";
		}
		else
		{
			UpgradeRestlessPriceText.text = string.Empty + UpgradeManager.restlessUpgradePrice;
		}
	}

	/// <summary>
	/// Both offline labels get the same text, and coinsEarned comes from the caller instead of from
	/// saved state.
	/// </summary>
	public void UpdateOfflinePanelTexts(int coinsEarned)
	{		
		if(coinsEarned >= 1000)
		{
			float NewScore = coinsEarned;
			CoinsEarnedOfflineButtonText.text = (NewScore/1000f).ToString("###.#") + "k";
			CoinsEarnedOfflineText.text = (NewScore/1000f).ToString("###.#") + "k";
		}
		else
		{
			CoinsEarnedOfflineButtonText.text = string.Empty + coinsEarned;
			CoinsEarnedOfflineText.text = string.Empty + coinsEarned;
		}
	}
}
