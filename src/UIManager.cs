/*
 * Drives the menu, spinner selection and start flow. It loads the spinner skin sprites, lets the
 * player step through them, switches panels when play starts, and opens store and cross-promotion
 * links. The skin-changing and start handlers first make an ad call through AM. The arrow and
 * cross-icon handlers tell their buttons apart by the name of the currently selected UI object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIManager : MonoBehaviour 
{	
	public AdsManager AM;
	
	public int carkSayisi;
	public int carkSayac;
	public int changecarkSayac;
	public Sprite[] carks;

	public GameObject menuPanel, changePanel, spinner, spinnerSwipe, spinsContainer, soundManager, gameUI;

	void Start()
	{
		//YENİ SPINNER BENZERSİZ SPRİTELERİ ÇEK
		carks = new Sprite[carkSayisi];

		for(int i = 0; i < carkSayisi; i++)
		{
			// Skin files are numbered from 1, so index 0 loads "skins/spinner1a", and carkSayisi
			// sets how many are loaded.
			carks[i] = Resources.Load<Sprite>("skins/spinner"+(i+1)+"a");
		}
			
	}

	void Update (){
	}

	// SAĞA-SOLA KAYDIRMA YAP
	public void Change()
	{
		AM.ChangeSpinInter();

		// The pressed arrow is identified by the selected object's name, so the buttons must be
		// named exactly "Left" and "Right".
		if (EventSystem.current.currentSelectedGameObject.name == "Left")
		{			
			if(carkSayac > 0)
			{
				carkSayac--;
		     	spinner.transform.GetComponent<Image>().overrideSprite = carks[carkSayac];
			}
		}
		
		if (EventSystem.current.currentSelectedGameObject.name == "Right")
		{			
			// The index is capped at 29 whatever carkSayisi is, so carks needs at least 30
			// sprites.
			if(carkSayac < 29)
			{
				carkSayac++;		     	
				spinner.transform.GetComponent<Image>().overrideSprite = carks[carkSayac];
			}
		}
	}
	public void StartButton()
	{
		AM.Inter();
		menuPanel.gameObject.SetActive(false);
		changePanel.gameObject.SetActive(true);
	}

	public void StartSpinner()
	{
		AM.ShowUnityAd();
		gameUI.gameObject.SetActive(true);
		changePanel.gameObject.SetActive(false);
		spinnerSwipe.gameObject.SetActive(true);               
        // Puts the skin chosen in the menu on the in-game spinner.
        spinnerSwipe.transform.GetComponent<Image>().overrideSprite = carks[carkSayac];
		spinsContainer.gameObject.SetActive(true);
	}

	public void Rate()
	{
		Application.OpenURL("market://details?id="+Application.identifier);
	}
	
	public void More()
	{
		Application.OpenURL("market://search?q=pub:Sample+Studio");
	}

	public void ChangeSpinner()
	{
		AM.ChangeSpinInter();
		
		// Wraps past the last skin: 29 resets to 0 and then increments to 1, so this cycle
		// restarts at index 1.
		if(changecarkSayac == 29)		
		{
			changecarkSayac = 0;
		}
		
		if(changecarkSayac >= 0 && changecarkSayac <= 29)
		{
			changecarkSayac++;
			spinnerSwipe.transform.GetComponent<Image>().overrideSprite = carks[changecarkSayac];
		}
	}

	public void CrossBanner()
	{	
		// apps[0] is the banner target, and the icons Cross1 to Cross6 use apps[1] to apps[6].
		Application.OpenURL(SimpleJSONRequest.apps[0]);
	}

	public void CrossIcons()
	{
		//Icon1
		if (EventSystem.current.currentSelectedGameObject.name == "Cross1")
		{
			Application.OpenURL(SimpleJSONRequest.apps[1]);
		}
		
		//Icon2
		if (EventSystem.current.currentSelectedGameObject.name == "Cross2")
		{
			Application.OpenURL(SimpleJSONRequest.apps[2]);
		}
		
		//Icon3
		if (EventSystem.current.currentSelectedGameObject.name == "Cross3")
		{
			Application.OpenURL(SimpleJSONRequest.apps[3]);
		}
		
		//Icon4
		if (EventSystem.current.currentSelectedGameObject.name == "Cross4")
		{
			Application.OpenURL(SimpleJSONRequest.apps[4]);
		}
		
		//Icon5
		if (EventSystem.current.currentSelectedGameObject.name == "Cross5")
		{
			Application.OpenURL(SimpleJSONRequest.apps[5]);
		}
		
		//Icon6
		if (EventSystem.current.currentSelectedGameObject.name == "Cross6")
		{
			Application.OpenURL(SimpleJSONRequest.apps[6]);
		}
	}

}
