/*
 * Jumps the Controller on the same GameObject whenever it is armed and its freeze timer has run
 * out. Trigger colliders on layer 11 do the arming. Entering one arms it, always when the trigger
 * has no TriggerInfo or is not optional, and by a coin flip when it is optional; it may also set a
 * short delay. Leaving the last entered trigger disarms it and clears the timer. After each jump
 * the freeze is re-rolled from GameManager's map index.
 */
using UnityEngine;

public class AIPlayerNew : MonoBehaviour
{
    public float reactionFreezeTime;
    private Controller player;
    public bool onUpdate;
    private GameObject lastEnteredTriggerGo;
    public bool isDebug;

    void Start()
    {
        player = GetComponent<Controller>();
    }

    public void Update()
    {
        if (!onUpdate)
        {
            return;
        }

        reactionFreezeTime -= Time.deltaTime;
        if (reactionFreezeTime > 0)
        {
            return;
        }
        // While armed, it keeps jumping once per reaction period, not just once per trigger.
        player.Jump();
        SetReactionTime();
    }

    private void SetReactionTime()
    {
        // Later maps react faster: map 0 gives 0.2 to 0.6 seconds, map 1 gives 0.2 to 0.4, and any
        // other map gives 0.1 to 0.3.
        if (GameManager.instance.currentMapIndex == 0)
        {
            reactionFreezeTime = Random.Range(0.2f, 0.6f);
        }
        else if (GameManager.instance.currentMapIndex == 1)
        {
            reactionFreezeTime = Random.Range(0.2f, 0.4f);
        }
        else
        {
            reactionFreezeTime = Random.Range(0.1f, 0.3f);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != 11)
        {
            return;
        }

        var ti = other.gameObject.GetComponent<TriggerInfo>();
        // This is recorded even without a TriggerInfo. Exit only disarms for this object, so
        // leaving an earlier overlapping trigger does nothing.
        lastEnteredTriggerGo = other.gameObject;
        if (isDebug)
        {
            Debug.Log("on trigger enter: " + other.gameObject.name);
        }
        if (ti != null)
        {
            if (ti.isOptional)
            {
                // The integer Range excludes 100 and returns 0 to 99, of which 50 are even, so the
                // chance is exactly one half.
                if (Random.Range(0, 100) % 2 == 0)
                {
                    onUpdate = true;
                }
                else
                {
                    onUpdate = false;
                }
            }
            else
            {
                onUpdate = true;
            }
            // Without a delayed jump, the timer keeps its old value, which may already be negative
            // and allow a jump on the next Update.
            if (ti.isDelayedJump)
            {
                reactionFreezeTime = Random.Range(0.1f, 0.2f);
            }
        }
        else
        {
            onUpdate = true;
            reactionFreezeTime = 0;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (isDebug)
        {
            Debug.Log("on trigger exit: " + other.gameObject.name);
        }
        if (other.gameObject.layer == 11 && lastEnteredTriggerGo == other.gameObject)
        {
            reactionFreezeTime = 0;
            onUpdate = false;
            if (isDebug)
            {
                Debug.Log("on trigger exit: " + other.gameObject.name);
            }
        }
    }
}
