using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Three upgrades. Only levels are saved. Multipliers and prices are derived from the level, and
/// the static fields are read by TextManager.
/// </summary>
public class UpgradeManager : MonoBehaviour
{
	[Header("Managers")]
	public PlayerPrefsManager PPM;
	public TextManager TM;
	public SoundController SC;

	[Header("Spinner Speeder Variables")]
	public Button PurchaseSpeedButton, SpeedShopButton;
	public static int speedLevel, speedMultiplier, nextSpeedMultiplier, speedUpgradePrice;
	
	[Header("Grease Variables")]
	public Button PurchaseGreaseButton, GreaseShopButton;
	public static int greaseLevel, greaseMultiplier, nextGreaseMultiplier, greaseUpgradePrice;
	
	[Header("Restless Variables")]
	public Button PurchaseRestlessButton, RestlessShopButton;
	public static int restlessLevel, restlessMultiplier, nextRestlessMultiplier, restlessUpgradePrice;

	[Header("Arrows Initial Positions")]
	public GameObject speedArrowInitialPos, greaseArrowInitialPos, restlessArrowInitialPos;

	float angleSpeed, angleGrease, angleRestless;

    void Start()
    {            
		#region SPINNER SPEED
		//Add upgrade button listener to check if it can upgrade
    	PurchaseSpeedButton.onClick.AddListener(TryUpgradeSpeed);

		//Update speed & multiplier upgrade loaded variables
		speedLevel = (PPM.LoadSpeedLevel() == 0) ? 1 : PPM.LoadSpeedLevel();
		// A saved level of 0 is read as level 1. The multiplier is the level's triangular number,
		// and the price is multiplier × level × 10. Level 3 gives multiplier 6, next 10, price
		// 180.
		speedMultiplier = speedLevel * (speedLevel + 1) / 2;
		nextSpeedMultiplier = (speedLevel + 1) * (speedLevel + 2) / 2;
		speedUpgradePrice = speedMultiplier * speedLevel * 10;
		// Must run after the statics above, because the texts read them.
		TM.UpdateSpeedUpgradeTexts();

		//Make arrow invisible
		GameObject speedArrow = SpeedShopButton.transform.GetChild(1).gameObject;
		// Child 1 of each shop button must be the arrow Image. It starts fully transparent until
		// its coroutine shows it.
		Color c = speedArrow.GetComponent<Image>().color;
		c.a = 0f;
		speedArrow.GetComponent<Image>().color = c;
		#endregion

		#region GREASE THE WHEEL
		//Add upgrade button listener to check if it can upgrade
		PurchaseGreaseButton.onClick.AddListener(TryUpgradeGrease);

		//Update grease & multiplier upgrade loaded variables
		greaseLevel = (PPM.LoadGreaseLevel() == 0) ? 1 : PPM.LoadGreaseLevel();
		// Grease grows linearly. Level 2 gives multiplier 6, next 9, price 6 × 2 × 10 = 120.
		greaseMultiplier = greaseLevel * 3;
		nextGreaseMultiplier = (greaseLevel + 1) * 3;
		greaseUpgradePrice = greaseMultiplier * greaseLevel * 10;
		TM.UpdateGreaseUpgradeTexts();

		//Make arrow invisible
		GameObject greaseArrow = GreaseShopButton.transform.GetChild(1).gameObject;
		c = greaseArrow.GetComponent<Image>().color;
		c.a = 0f;
		greaseArrow.GetComponent<Image>().color = c;
		#endregion

		#region RESTLESS EARNER
		//Add upgrade button listener to check if it can upgrade
		PurchaseRestlessButton.onClick.AddListener(TryUpgradeRestless);

		//Update restless & multiplier upgrade loaded variables
		restlessLevel = (PPM.LoadRestlessLevel() == 0) ? 1 : PPM.LoadRestlessLevel();
		// Same formulas as speed. Level 4 earns 10 coins per offline minute, next is 15, and the
		// price is 400.
		restlessMultiplier = restlessLevel * (restlessLevel + 1) / 2;
		nextRestlessMultiplier = (restlessLevel + 1) * (restlessLevel + 2) / 2;
		restlessUpgradePrice = restlessMultiplier * restlessLevel * 10;
		TM.UpdateRestlessUpgradeTexts();

		//Make arrow invisible
		GameObject restlessArrow = RestlessShopButton.transform.GetChild(1).gameObject;
		c = restlessArrow.GetComponent<Image>().color;
		c.a = 0f;
		restlessArrow.GetComponent<Image>().color = c;
		#endregion
    }

	void Update()
	{
		
	}	
	
	//When start function is over, start all necessary coroutines to check if it can upgrade
	public void CheckIfUpgradeAvailable()
	{
		// Each coroutine is started by name and keeps its arrow visible while saved coins cover
		// that upgrade's price.
		if(PPM.LoadCoinsAmount() >= speedUpgradePrice)
		{
			StartCoroutine("AnimateSpeedArrow");
		}

		if(PPM.LoadCoinsAmount() >= greaseUpgradePrice)
		{
			StartCoroutine("AnimateGreaseArrow");
		}

		if(PPM.LoadCoinsAmount() >= restlessUpgradePrice)
		{
			StartCoroutine("AnimateRestlessArrow");
		}
	}

	//Animate speed arrow if it has enough coins to upgrade and stop after
	IEnumerator AnimateSpeedArrow()
	{
		//Make arrow visible
		GameObject speedArrow = SpeedShopButton.transform.GetChild(1).gameObject;
		Color c = speedArrow.GetComponent<Image>().color;
		c.a = 1f;
		speedArrow.GetComponent<Image>().color = c;

		//Animate it with simple sin wave
		float dist = 3f;		
		angleSpeed = 0f;
		// Saved coins are re-checked every step. Spending coins, or a higher price after
		// upgrading, ends the loop and hides the arrow.
		while(PPM.LoadCoinsAmount() >= speedUpgradePrice)
		{
			// The angle grows 9 radians per second (3 × 3 × deltaTime). One bob takes about 0.7 s
			// and moves 3 units above and below the start position.
			angleSpeed += dist * dist * Time.deltaTime;
			speedArrow.transform.position = speedArrowInitialPos.transform.position + new Vector3( 0f, dist * Mathf.Sin(angleSpeed), 0f);
			// WaitForSeconds resumes no earlier than the next frame, so this steps about once per
			// frame.
			yield return new WaitForSeconds (0.001f);
		}

		//Make arrow invisible
		c.a = 0f;
		speedArrow.GetComponent<Image>().color = c;

		yield return null;
	}

	//Animate grease arrow if it has enough coins to upgrade and stop after
	IEnumerator AnimateGreaseArrow()
	{
		//Make arrow visible
		GameObject greaseArrow = GreaseShopButton.transform.GetChild(1).gameObject;
		Color c = greaseArrow.GetComponent<Image>().color;
		c.a = 1f;
		greaseArrow.GetComponent<Image>().color = c;

		//Animate it with simple sin wave
		float dist = 3f;
		angleGrease = 0f;
		while(PPM.LoadCoinsAmount() >= greaseUpgradePrice)
		{
			angleGrease += dist * dist * Time.deltaTime;
			greaseArrow.transform.position = greaseArrowInitialPos.transform.position + new Vector3( 0f, dist * Mathf.Sin(angleGrease), 0f);
			yield return new WaitForSeconds (0.001f);
		}

		//Make arrow invisible
		c.a = 0f;
		greaseArrow.GetComponent<Image>().color = c;

		yield return null;
	}

	//Animate restless arrow if it has enough coins to upgrade and stop after
	IEnumerator AnimateRestlessArrow()
	{
		//Make arrow visible
		GameObject restlessArrow = RestlessShopButton.transform.GetChild(1).gameObject;
		Color c = restlessArrow.GetComponent<Image>().color;
		c.a = 1f;
		restlessArrow.GetComponent<Image>().color = c;

		//Animate it with simple sin wave
		float dist = 3f;
		angleRestless = 0f;
		while(PPM.LoadCoinsAmount() >= restlessUpgradePrice)
		{
			angleRestless += dist * dist * Time.deltaTime;
			restlessArrow.transform.position = restlessArrowInitialPos.transform.position + new Vector3( 0f, dist * Mathf.Sin(angleRestless), 0f);
			yield return new WaitForSeconds (0.001f);
		}

		//Make arrow invisible
		c.a = 0f;
		restlessArrow.GetComponent<Image>().color = c;

		yield return null;
	}

	private void TryUpgradeSpeed()
	{
		//Check if player has enough coins to upgrade
		if(PPM.LoadCoinsAmount() >= speedUpgradePrice)
		{
			SC.PlayPurchaseUpgradeSound();
			// Coins are saved first. GameController.COINS and the coin label then read back the
			// saved amount.
			PPM.SaveCoinsAmount(PPM.LoadCoinsAmount() - speedUpgradePrice);
			GameController.COINS = PPM.LoadCoinsAmount();
			TM.UpdateGameTexts();

			//Upgrade speed & multiplier variables
			speedLevel += 1;
			// Only the level is saved. The multiplier and price are rebuilt from it here and in
			// Start, so both formulas must stay equal.
			PPM.SaveSpeedLevel(speedLevel);
			speedMultiplier = speedLevel * (speedLevel + 1)/2;
			nextSpeedMultiplier = (speedLevel + 1) * (speedLevel + 2)/2;
			speedUpgradePrice = speedMultiplier * speedLevel * 10;
			TM.UpdateSpeedUpgradeTexts();
		}
	}

	private void TryUpgradeGrease()
	{
		//Check if player has enough coins to upgrade
		if(PPM.LoadCoinsAmount() >= greaseUpgradePrice)
		{
			SC.PlayPurchaseUpgradeSound();
			PPM.SaveCoinsAmount(PPM.LoadCoinsAmount() - greaseUpgradePrice);
			GameController.COINS = PPM.LoadCoinsAmount();
			TM.UpdateGameTexts();

			//Upgrade grease & multiplier variables
			greaseLevel += 1;
			PPM.SaveGreaseLevel(greaseLevel);
			// Must stay identical to the grease formulas in Start.
			greaseMultiplier = greaseLevel * 3;
			nextGreaseMultiplier = (greaseLevel + 1) * 3;
			greaseUpgradePrice = greaseMultiplier * greaseLevel * 10;
			TM.UpdateGreaseUpgradeTexts();
		}
	}

	private void TryUpgradeRestless()
	{
		//Check if player has enough coins to upgrade
		if(PPM.LoadCoinsAmount() >= restlessUpgradePrice)
		{
			SC.PlayPurchaseUpgradeSound();
			PPM.SaveCoinsAmount(PPM.LoadCoinsAmount() - restlessUpgradePrice);
			GameController.COINS = PPM.LoadCoinsAmount();
			TM.UpdateGameTexts();

			//Upgrade restless & multiplier variables
			restlessLevel += 1;
			PPM.SaveRestlessLevel(restlessLevel);
			// Must stay identical to the restless formulas in Start.
			restlessMultiplier = restlessLevel * (restlessLevel + 1) / 2;
			nextRestlessMultiplier = (restlessLevel + 1) * (restlessLevel + 2) / 2;
			restlessUpgradePrice = restlessMultiplier * restlessLevel * 10;
			TM.UpdateRestlessUpgradeTexts();
		}
	}
}
