/*
 * Drives the sliding shop panel and its five pages: spinners, speed, grease, restless and
 * settings. Each Open method shows one page's CanvasGroup, hides the other four, tints the panel
 * and calls SlideShop. SlideShop starts the opening slide only when the panel is CLOSED, so
 * switching pages on an open panel just swaps content. The slide coroutines move the panel with
 * SmoothDamp and track progress in PanelState, and CloseShopPanelMethod acts only once the panel
 * is fully OPENED. Opening shows a dimming back-to-game image and clears SpinnerControl.canSpin;
 * closing reverses both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{

    [Header("Managers")]
    public GameController GC;
    public TextManager TM;
    public SoundController SC;

    /* Panel State vars */
    enum PanelState
    {
        OPENED,
        OPENING,
        CLOSED,
        CLOSING

    }
    /// <summary>
    /// OPENING and CLOSING make both SlideShop and CloseShopPanelMethod do nothing, so a new slide
    /// never starts while one is running.
    /// </summary>
    private PanelState panelState;

    [Header("Canvas Groups")]
    public CanvasGroup SPINNERS_CG;
    public CanvasGroup SPEED_CG, GREASE_CG, RESTLESS_CG, SETTINGS_CG;

    [Header("Back To Game Image")]
    public Image BackToGameImage;

    [Header("OPENED / CLOSED Positions")]
    public GameObject PanelOpenedPos;
    public GameObject PanelClosedPos;

    public float smoothTime;

    [Header("Panel Colors")]
    Color32 Pink;
    Color32 Blue;
    Color32 Grey;
    Color32 thisColor;

    /// <summary>
    /// SmoothDamp keeps each slide's running velocity here. Opening and closing use separate
    /// fields, and neither is reset between slides.
    /// </summary>
    Vector3 panelMoveRefVelocity, panelCloseRefVelocity;

    // Use this for initialization
    void Start()
    {
        panelState = PanelState.CLOSED;
        // The back-to-game image starts fully transparent and ignores clicks, matching the CLOSED
        // state.
        var tempColor = BackToGameImage.color;
        tempColor.a = 0f;
        BackToGameImage.color = tempColor;
        BackToGameImage.raycastTarget = false;

        // Start reads the panel's own Image color. The Open methods then overwrite it: blue for
        // spinners, grey for settings and pink for the other three pages.
        thisColor = transform.GetComponent<Image>().color;
        Pink = new Color32(221, 26, 143, 255);
        Blue = new Color32(0, 160, 255, 255);
        Grey = new Color32(90, 90, 90, 255);

    }

    // Update is called once per frame
    void Update()
    {


    }

    //Spinners panel açmak için
    public void OpenSpinnersPanel()
    {
        GC.EnableCG(SPINNERS_CG);
        GC.DisableCG(SPEED_CG);
        GC.DisableCG(GREASE_CG);
        GC.DisableCG(RESTLESS_CG);
        GC.DisableCG(SETTINGS_CG);

        thisColor = Blue;
        transform.GetComponent<Image>().color = thisColor;


        SlideShop();
    }

    void SlideShop()
    {
        if (panelState == PanelState.CLOSED)
        {
            StartCoroutine("OpenShopPanel");

            // At 0.8 alpha the overlay dims the game, and because it is a raycast target it
            // catches clicks while the shop is out.
            var tempColor = BackToGameImage.color;
            tempColor.a = 0.8f;
            BackToGameImage.color = tempColor;
            BackToGameImage.raycastTarget = true;

            // Spinning stays blocked while the shop is open; CloseShopPanelMethod sets it back 0.1
            // s after the closing slide starts.
            SpinnerControl.canSpin = false;
            TM.UpdateSpinnerLevelText();
        }
    }


    //Speed panel açmak için
    public void OpenSpeedPanel()
    {
        GC.EnableCG(SPEED_CG);
        GC.DisableCG(SPINNERS_CG);
        GC.DisableCG(GREASE_CG);
        GC.DisableCG(RESTLESS_CG);
        GC.DisableCG(SETTINGS_CG);

        thisColor = Pink;
        transform.GetComponent<Image>().color = thisColor;

        SlideShop();
    }

    //Grease panel açmak için
    public void OpenGreasePanel()
    {
        GC.EnableCG(GREASE_CG);
        GC.DisableCG(SPEED_CG);
        GC.DisableCG(SPINNERS_CG);
        GC.DisableCG(RESTLESS_CG);
        GC.DisableCG(SETTINGS_CG);

        thisColor = Pink;
        transform.GetComponent<Image>().color = thisColor;

        SlideShop();
    }

    //Restless panel açmak için
    public void OpenRestlessPanel()
    {
        GC.EnableCG(RESTLESS_CG);
        GC.DisableCG(SPEED_CG);
        GC.DisableCG(GREASE_CG);
        GC.DisableCG(SPINNERS_CG);
        GC.DisableCG(SETTINGS_CG);

        thisColor = Pink;
        transform.GetComponent<Image>().color = thisColor;

        SlideShop();
    }

    public void OpenSettingsPanel()
    {
        GC.EnableCG(SETTINGS_CG);
        GC.DisableCG(SPEED_CG);
        GC.DisableCG(GREASE_CG);
        GC.DisableCG(RESTLESS_CG);
        GC.DisableCG(SPINNERS_CG);

        thisColor = Grey;
        transform.GetComponent<Image>().color = thisColor;

        SlideShop();
    }

    public void CloseShopPanelMethod()
    {
        if (panelState == PanelState.OPENED)
        {
            StartCoroutine("CloseShopPanel");
            var tempColor = BackToGameImage.color;
            tempColor.a = 0f;
            BackToGameImage.color = tempColor;
            BackToGameImage.raycastTarget = false;

            Invoke("CanSpinAfterSomeTime", 0.1f);

        }
    }
    void CanSpinAfterSomeTime()
    {
        SpinnerControl.canSpin = true;
    }

    IEnumerator OpenShopPanel()
    {
        SC.PlayOpenShopPanelSound();
        panelState = PanelState.OPENING;
        // Assumes the opened position sits higher than the closed one. The loop stops within one
        // unit below the target, since SmoothDamp only approaches it, and the position is then
        // snapped exactly. Each step waits 0.01 s, which is at least one frame.
        while (transform.position.y < PanelOpenedPos.transform.position.y - 1)
        {
            transform.position = Vector3.SmoothDamp(transform.position,
                                                    PanelOpenedPos.transform.position,
                                                     ref panelMoveRefVelocity, smoothTime);

            yield return new WaitForSeconds(0.01f);
        }
        transform.position = PanelOpenedPos.transform.position;
        panelState = PanelState.OPENED;

        yield return null;
    }

    IEnumerator CloseShopPanel()
    {
        SC.PlayOpenShopPanelSound();
        panelState = PanelState.CLOSING;

        // Mirrors the opening slide downward: it stops once within one unit above the closed
        // position, then snaps to it and marks the panel CLOSED.
        while (transform.position.y > PanelClosedPos.transform.position.y + 1)
        {
            transform.position = Vector3.SmoothDamp(transform.position,
                                                    PanelClosedPos.transform.position,
                                                     ref panelCloseRefVelocity, smoothTime);

            yield return new WaitForSeconds(0.01f);
        }
        transform.position = PanelClosedPos.transform.position;
        panelState = PanelState.CLOSED;
        yield return null;
    }




}
