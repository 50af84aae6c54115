/*
 * Runs a vine-cutting overlay. Once started, the vine sprites grow in by fill. After that, a held
 * mouse or touch drag is tracked with a trail, and each move of more than distanceZone along
 * either axis counts as one cut. A cut flashes a white layer and replays the position tween, and
 * odd cuts also drop leaves. The vine layers fade at one third and two thirds of the required
 * cuts, and when no swipes remain the last layer and the backing fade out and
 * BattleController.destroyVine(true) is called. All per-frame work is gated by scriptActive:
 * startVines and resetValue set it, and pauseVines and unpauseVines save and restore it.
 */
using System.Collections;
using UnityEngine;

public class BattleVineController : MonoBehaviour
{
    /// <summary>
    /// Cut threshold, in the same scaled units as the touch points in Update, checked on each axis
    /// separately.
    /// </summary>
    private float distanceZone = 400;
    private Vector3 startPos;

    /// <summary>
    /// Cuts still needed; the finishing fade starts once this is zero or below.
    /// </summary>
    private int noOfSwipe;
    /// <summary>
    /// Cuts made so far, compared with fade1 and fade2 to fade layers and to choose which white
    /// flash to show.
    /// </summary>
    private int cutCount;

    public Transform trail;
    public GameObject leafParticle;

    private GameObject fallingLeaves;
    private Transform playerTouch;
    private GameObject clone;
    private Vector3 startpoint;
    private Vector3 endpoint;

    UISprite baseSprite;

    /// <summary>
    /// Per-frame fill step: 0.04 takes a layer from 0 to 1 in 25 frames, because it is not scaled
    /// by frame time.
    /// </summary>
    float sliderInc;
    bool growComplete = false;

    /// <summary>
    /// Per-frame alpha step: 0.05 fades a layer from 1 to 0 in 20 frames.
    /// </summary>
    float fadingSpeed;

    bool scriptActive;

    GameObject Vine;

    GameObject Vine1;
    GameObject Vine2;
    GameObject Vine3;
    GameObject VineBg;

    GameObject Vine1White;
    GameObject Vine2White;
    GameObject Vine3White;

    /// <summary>
    /// Cut counts at which Vine1 and Vine2 start fading, set to one third and two thirds of the
    /// swipe count by integer division.
    /// </summary>
    int fade1;
    int fade2;

    GameObject gemRoot;
    GameObject cam;

    /// <summary>
    /// Multiplier from the camera ray point to the local units used by the trail and by
    /// distanceZone.
    /// </summary>
    float scaleMult;

    /// <summary>
    /// Value of scriptActive saved by pauseVines, so that unpauseVines restores it rather than
    /// forcing it on.
    /// </summary>
    bool vineStatePause;
    
    private AudioController audioController;

    private void Start() {
        Vine = this.gameObject;

        // Finds the child layers by name; the prefab must contain vineBack, because its sprite is
        // read straight after this loop.
        Transform[] getLayers = this.gameObject.GetComponentsInChildren<Transform>();

        foreach (Transform gm in getLayers)
        {
            switch (gm.gameObject.name)
            {
                case "vine1":
                    Vine1 = gm.gameObject;
                    break;
                case "vine2":
                    Vine2 = gm.gameObject;
                    break;
                case "vine3":
                    Vine3 = gm.gameObject;
                    break;
                case "vineBack":
                    VineBg = gm.gameObject;
                    break;
                case "vine1white":
                    Vine1White = gm.gameObject;
                    break;
                case "vine2white":
                    Vine2White = gm.gameObject;
                    break;
                case "vine3white":
                    Vine3White = gm.gameObject;
                    break;

            }
        }


        baseSprite = VineBg.GetComponent<UISprite>();
        // Only the backing's fill is cleared here; the three vine layers keep the fill set in the
        // prefab.
        baseSprite.fillAmount = 0;

        sliderInc = 0.04f;
        fadingSpeed = 0.05f;

        // Update changes the position tween only when an object named BG Root exists.
        gemRoot = GameObject.Find("BG Root");
        cam = GameObject.Find("Camera");

        // Keeps input to a single touch, so the mouse-button calls in Update follow one finger.
        Input.multiTouchEnabled = false;

        scaleMult = 360;
        
        audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
    }

    void Update()
    {
        if (scriptActive)
        {
            // Growth phase: every layer gains sliderInc each frame until all four are full, and
            // the position tween loops meanwhile.
            if ((baseSprite.fillAmount < 1 || Vine1.GetComponent<UISprite>().fillAmount < 1 || Vine2.GetComponent<UISprite>().fillAmount < 1 || Vine3.GetComponent<UISprite>().fillAmount < 1) && !growComplete)
            {
                baseSprite.fillAmount += sliderInc;
                Vine1.GetComponent<UISprite>().fillAmount += sliderInc;
                Vine2.GetComponent<UISprite>().fillAmount += sliderInc;
                Vine3.GetComponent<UISprite>().fillAmount += sliderInc;

                if (gemRoot != null)
                {
                    Vine.GetComponent<TweenPosition>().style = UITweener.Style.Loop;
                    Vine.GetComponent<TweenPosition>().enabled = true;
                }
            }
            else
            {
                // First frame after growth ends: stops the looping tween and sets growComplete, so
                // input is read from the next frame on.
                if (!growComplete)
                {
                    if (gemRoot != null)
                    {
                        Vine.GetComponent<TweenPosition>().Reset();
                        Vine.GetComponent<TweenPosition>().style = UITweener.Style.Once;
                        Vine.GetComponent<TweenPosition>().enabled = false;
                    }
                    growComplete = true;
                }
                else
                {
                    // On press, startpoint is taken half a unit along the camera ray. The first
                    // press also creates the trail under Anchor_back; later presses re-enable the
                    // existing trail.
                    if (Input.GetMouseButtonDown(0))
                    {

                        if (playerTouch != null)
                        {
                            playerTouch.gameObject.GetComponent<TrailRenderer>().enabled = true;
                            Ray ray = cam.camera.ScreenPointToRay(Input.mousePosition);
                            startpoint = ray.GetPoint(0.5f);

                            startpoint.z = -500;
                        }
                        else
                        {
                            Ray ray = cam.camera.ScreenPointToRay(Input.mousePosition);
                            startpoint = ray.GetPoint(0.5f);

                            startpoint.z = 0;

                            playerTouch = Instantiate(trail, startpoint, Quaternion.identity) as Transform;
                            playerTouch.name = "playerTouch";
                            playerTouch.transform.parent = GameObject.Find("Anchor_back").transform;
                            playerTouch.transform.localPosition = startpoint;
                            playerTouch.transform.localScale = Vector3.one;
                        }

                        // Converts to the scaled units; in both branches z ends as -1, replacing
                        // the value set above.
                        startpoint.x *= scaleMult;
                        startpoint.y *= scaleMult;
                        startpoint.z = -1;
                    }

                    // While the button is held, moves the trail to the scaled touch point and
                    // measures how far it has moved from startpoint on each axis.
                    if (Input.GetMouseButton(0) && playerTouch != null)
                    {
                        Ray ray = cam.camera.ScreenPointToRay(Input.mousePosition);
                        Vector3 touchPosition = ray.GetPoint(0.5f);
                        touchPosition.x *= scaleMult;
                        touchPosition.y *= scaleMult;
                        touchPosition.z = -1;

                        playerTouch.transform.localPosition = touchPosition;
                        float tempX;
                        float tempY;

                        if (touchPosition.x >= startpoint.x)
                            tempX = touchPosition.x - startpoint.x;
                        else
                            tempX = startpoint.x - touchPosition.x;

                        if (touchPosition.y >= startpoint.y)
                            tempY = touchPosition.y - startpoint.y;
                        else
                            tempY = startpoint.y - touchPosition.y;

                        // A cut happens when either axis exceeds distanceZone, and startpoint then
                        // jumps to the touch point, so one long drag can give several cuts.
                        // Example: starting at x 0, reaching x 450 cuts and rebases to 450, and
                        // the next cut needs x above 850 or below 50.
                        if (tempX > distanceZone || tempY > distanceZone)
                        {
                            audioController.playVineCutAudio();
                            startpoint.x = touchPosition.x;
                            startpoint.y = touchPosition.y;

                            noOfSwipe--;

                            cutCount++;

                            // Leaves play on the 1st, 3rd, 5th and later odd cuts. The particle
                            // object is created once under the vine's parent and only replayed
                            // after that.
                            if (cutCount % 2 == 1)
                            {
                                if (fallingLeaves == null)
                                {
                                    Vector3 effectPos = new Vector3(0, 280, -100);
                                    fallingLeaves = Instantiate(leafParticle, effectPos, Quaternion.identity) as GameObject;
                                    fallingLeaves.name = "leafParticle";
                                    fallingLeaves.transform.parent = this.gameObject.transform.parent.transform;
                                    fallingLeaves.transform.localPosition = effectPos;
                                    fallingLeaves.transform.localScale = Vector3.one;

                                    fallingLeaves.GetComponent<ParticleSystem>().Play();
                                }
                                else
                                {
                                    fallingLeaves.GetComponent<ParticleSystem>().Play();
                                }
                            }
                            // Restarts the position tween from its start; after growth it is set
                            // to play once.
                            Vine.GetComponent<TweenPosition>().Reset();
                            Vine.GetComponent<TweenPosition>().enabled = true;

                            StartCoroutine(delayFlash(0.1f));
                        }
                    }
                }

            }

            // Checked on every active frame, growth included. Vine3 and the backing share Vine3's
            // fading colour, and once its alpha reaches zero the script stops and BattleController
            // destroys the vine. Without Vine3, it ends at once.
            if (noOfSwipe <= 0)
            {
                if (Vine3 != null)
                {
                    if (Vine3.GetComponent<UISprite>().color.a > 0)
                    {
                        Color tempColor = Vine3.GetComponent<UISprite>().color;
                        tempColor.a -= fadingSpeed;

                        Vine3.GetComponent<UISprite>().color = tempColor;
                        VineBg.GetComponent<UISprite>().color = tempColor;
                    }
                    else
                    {
                        scriptActive = false;

                        GameObject.Find("BattleController").GetComponent<BattleController>().destroyVine(true);
                    }
                }
                else
                {
                    scriptActive = false;

                    GameObject.Find("BattleController").GetComponent<BattleController>().destroyVine(true);
                }
            }

            // Example with 9 swipes: fade1 is 3 and fade2 is 6, so Vine1 fades from the third cut,
            // Vine2 from the sixth, and the ninth cut brings noOfSwipe to zero. With fewer than 3
            // swipes both thresholds are 0, so both layers fade from the first active frame.
            if (cutCount >= fade1)
            {
                if (Vine1 != null)
                {
                    if (Vine1.GetComponent<UISprite>().color.a > 0)
                    {
                        Color tempColor = Vine1.GetComponent<UISprite>().color;
                        tempColor.a -= fadingSpeed;

                        Vine1.GetComponent<UISprite>().color = tempColor;
                    }
                }
            }

            if (cutCount >= fade2)
            {
                if (Vine2 != null)
                {
                    if (Vine2.GetComponent<UISprite>().color.a > 0)
                    {
                        Color tempColor = Vine2.GetComponent<UISprite>().color;
                        tempColor.a -= fadingSpeed;

                        Vine2.GetComponent<UISprite>().color = tempColor;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Arms a round but leaves growComplete and the fills as they are, so growth replays only if it
    /// has not finished. Clearing playerTouch makes the next press create a fresh trail.
    /// </summary>
    public void startVines(int numSwipes)
    {
        noOfSwipe = numSwipes;
        cutCount = 0;

        playerTouch = null;

        fade1 = numSwipes / 3;
        fade2 = fade1 * 2;

        scriptActive = true;
    }

    /// <summary>
    /// Rearms a used vine. It sets counts and thresholds as startVines does, puts both rates back
    /// to their start values and clears growComplete so the layers grow in again. Only layers whose
    /// alpha dropped below 1 are restored, to fill 0 and VineBg's colour at alpha 1; fully opaque
    /// layers keep their fill. playerTouch is kept, so the existing trail is reused.
    /// </summary>
    public void resetValue(int numSwipes)
    {
        noOfSwipe = numSwipes;
        cutCount = 0;

        fade1 = numSwipes / 3;
        fade2 = fade2 = fade1 * 2;

        sliderInc = 0.04f;
        fadingSpeed = 0.05f;

        growComplete = false;
        scriptActive = true;

        Color color = VineBg.GetComponent<UISprite>().color;

        color.a = 1;

        if (VineBg.GetComponent<UISprite>().color.a < 1)
        {
            VineBg.GetComponent<UISprite>().fillAmount = 0;
            VineBg.GetComponent<UISprite>().color = color;
        }

        if (Vine1.GetComponent<UISprite>().color.a < 1)
        {
            Vine1.GetComponent<UISprite>().fillAmount = 0;
            Vine1.GetComponent<UISprite>().color = color;
        }

        if (Vine2.GetComponent<UISprite>().color.a < 1)
        {
            Vine2.GetComponent<UISprite>().fillAmount = 0;
            Vine2.GetComponent<UISprite>().color = color;
        }

        if (Vine3.GetComponent<UISprite>().color.a < 1)
        {
            Vine3.GetComponent<UISprite>().fillAmount = 0;
            Vine3.GetComponent<UISprite>().color = color;
        }

    }

    /// <summary>
    /// Stops the vine and gives all four layers VineBg's colour with alpha lowered by 1, which
    /// takes an opaque vine from 1 to 0. resetValue later sees alpha below 1 and restores them.
    /// </summary>
    public void disableVine()
    {
        scriptActive = false;
        cutCount = 0;

        Color tempColor = VineBg.GetComponent<UISprite>().color;
        tempColor.a--;

        Vine1.GetComponent<UISprite>().color = tempColor;
        Vine2.GetComponent<UISprite>().color = tempColor;
        Vine3.GetComponent<UISprite>().color = tempColor;
        VineBg.GetComponent<UISprite>().color = tempColor;
    }

    /// <summary>
    /// Shows the white layer for the third that the current cut falls in, then hides all three
    /// after nSeconds. With fade1 3 and fade2 6, cuts 1 to 3 flash Vine1White, cuts 4 to 6
    /// Vine2White, and cut 7 onward Vine3White.
    /// </summary>
    IEnumerator delayFlash(float nSeconds)
    {
        if (cutCount <= fade1)
            Vine1White.GetComponent<UISprite>().enabled = true;

        if (cutCount <= fade2 && cutCount > fade1)
            Vine2White.GetComponent<UISprite>().enabled = true;

        if (cutCount > fade2)
            Vine3White.GetComponent<UISprite>().enabled = true;

        yield return new WaitForSeconds(nSeconds);

        Vine1White.GetComponent<UISprite>().enabled = false;
        Vine2White.GetComponent<UISprite>().enabled = false;
        Vine3White.GetComponent<UISprite>().enabled = false;
    }

    public void setScriptActive(bool newScriptActive)
    {
        scriptActive = newScriptActive;
    }

    /// <summary>
    /// Called by the pause menu; saving the flag means a vine that was not running stays stopped
    /// after unpauseVines.
    /// </summary>
    public void pauseVines()
    {
        vineStatePause = scriptActive;
        scriptActive = false;
    }

    public void unpauseVines()
    {
        scriptActive = vineStatePause;
    }
}
