/*
 * Spins the roulette wheel and controls when the ball drops. Spin enables both colliders and
 * starts a random rotation alongside a value tween that counts the remaining angle down.
 * onValUpdate disables the border collider once that angle falls below a random drop threshold.
 * When the rotation ends, both colliders switch off; half a second later WheelComplete clears
 * bSpinning, fires the completed event with RouletteBall's number, and asks the HUD to calculate
 * wins and losses.
 */
using UnityEngine;

public class RouletteWheel : MonoBehaviour
{
    public SphereCollider colliderBorder;
    public SphereCollider colliderCenter;
    public RouletteBall rouletteBall;
    public bool bSpinning;
    private float curVal;
    private bool bColliderSet;
    private float dropAmount = 800;
    static RouletteWheel s_Instance = null;
    /// <summary>
    /// Finds the scene's RouletteWheel the first time it is read and caches it. When none exists it
    /// logs a message and returns null.
    /// </summary>
    public static RouletteWheel instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType(typeof(RouletteWheel)) as RouletteWheel;
                if (s_Instance == null)
                    Debug.Log("Could not locate an RouletteWheel object. \n You have to have exactly one RouletteWheel in the scene.");
            }
            return s_Instance;
        }
    }

    void OnApplicationQuit()
    {
        s_Instance = null;
    }

    void Awake()
    {
        this.rouletteBall.gameObject.SetActive(false);
    }

    public void Spin()
    {
        this.colliderBorder.enabled = true;
        this.colliderCenter.enabled = true;

        RouletteCameraManager.instance.HideTable();

        this.bSpinning = true;
        this.rouletteBall.gameObject.SetActive(true);
        this.rouletteBall.Reset();

        // The rotation is 2500–4000 degrees over 10–12 seconds, and the drop threshold is 600–900
        // degrees.
        float rotAngle = UnityEngine.Random.Range(2500f, 4000f);
        float dur = UnityEngine.Random.Range(10f, 12f);
        this.dropAmount = UnityEngine.Random.Range(600f, 900f);
        LeanTween.rotateAround(this.gameObject, new Vector3(0, 1, 0), rotAngle, dur).setEase(LeanTweenType.easeOutQuint);
        // Both tweens share angle, duration and easing, so val tracks the rotation still to come.
        // For example, with rotAngle 3000 and dropAmount 800, the border collider turns off when
        // 800 degrees remain.
        LeanTween.value(this.gameObject, rotAngle, 0, dur).setOnUpdate(onValUpdate).setOnComplete(onRotateComplete).setEase(LeanTweenType.easeOutQuint);

        // Clearing the flag on each spin lets the border-disable step run once per spin.
        this.bColliderSet = false;
    }

    void onValUpdate(float val)
    {
        this.curVal = val;
        if (this.bColliderSet == false && this.curVal < this.dropAmount)
        {
            this.bColliderSet = true;
            this.colliderBorder.enabled = false;
        }
    }

    void onRotateComplete()
    {
        this.colliderBorder.enabled = false;
        this.colliderCenter.enabled = false;
        Invoke("WheelComplete", 0.5f);
    }

    void WheelComplete()
    {
        this.bSpinning = false;
        AldaRex.PR_Events.FireRotateWheelCompletedEvent(RouletteBall.instance.num);
        RouletteHUDMenu.instance.CalculateWinLost();
    }
}
