using UnityEngine;

public class SpinnerControl : MonoBehaviour
{
    [Header("Managers")]
    public GameController GC;
    public TextManager TM;
    public PlayerPrefsManager PPM;

    [Header("Swipe Settings")]
    public int swipesPerRound;
    // Degrees per second given by each pixel of a swipe, and degrees per second lost each second.
    public float pushPerPixel, friction;

    public static int spinCounter, swipesLeft, angularVelocity;
    public static bool canSpin, gameoverSet;

    Vector3 swipeStartPos;
    float speed, angle;

    // Use this for initialization
    void Start()
    {
        swipesLeft = swipesPerRound;
        TM.UpdateGameTexts();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            swipeStartPos = Input.mousePosition;
        }

        // A swipe counts when the finger is lifted somewhere else than where it went down.
        if (Input.GetMouseButtonUp(0) && canSpin && !RestlessEarningManager.offlineEarningPanelActive && swipesLeft > 0)
        {
            float swipeLength = Vector3.Distance(swipeStartPos, Input.mousePosition);
            if (swipeLength > 0)
            {
                speed += swipeLength * pushPerPixel * UpgradeManager.speedMultiplier;
                swipesLeft--;
                TM.UpdateGameTexts();
            }
        }

        // Each full turn is one spin.
        angle += speed * Time.deltaTime;
        while (angle >= 360)
        {
            angle -= 360;
            spinCounter++;
        }

        // Grease divides the friction, so the spinner turns longer at a higher grease level.
        speed = Mathf.Max(0, speed - friction / UpgradeManager.greaseMultiplier * Time.deltaTime);
        angularVelocity = (int)(speed * 60 / 360);

        // The round ends once, when the last swipe has stopped turning.
        if (swipesLeft == 0 && speed == 0 && !gameoverSet)
        {
            if (spinCounter > PPM.LoadBestSpinAmount())
            {
                PPM.SaveBestSpinAmount(spinCounter);
            }
            swipesLeft = swipesPerRound;
            gameoverSet = true;
            GC.SetGameover();
        }
    }
}
