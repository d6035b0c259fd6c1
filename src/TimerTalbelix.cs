/*
 * Race stopwatch. StartTimer resets the count and starts adding frame time, and EndTimer or the X
 * key stops it. The text shows the value every frame with at most one decimal, such as 12.3. The
 * instance is set in Start, so callers check it for null.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimerTalbelix : MonoBehaviour
{
    bool timerActive;
    float timer;

    public Text timerTxt;
    public static TimerTalbelix instance;
    void Start()
    {
        instance = this;
    }

    void Update()
    {
        if (timerActive)
        {
            timer += Time.deltaTime;
        }
        timerTxt.text = timer.ToString("0.#");

        if (Input.GetKeyDown("x"))
        {
            EndTimer();
        }

    }

    public void StartTimer()
    {
        timer = 0;
        timerActive = true;
    }

    public void EndTimer()
    {
        timerActive = false;
    }
}
