using UnityEngine;

/// <summary>
/// Countdown in whole seconds. It runs only while Check is true and stops itself once Total reaches
/// 0 or below.
/// </summary>
public class TotalTimer : MonoBehaviour
{


    public int Total { get; set; }
    public bool Check { get; set; }

    private float Count;

    void Update()
    {
        if (Check)
        {
            if (Total <= 0)
            {
                StopTimer();
                return;
            }
            else
            {
                // Count is reset to 0 rather than reduced by 1, so each tick drops the overshoot
                // and lasts slightly more than a second. Count is never cleared by StartTimer, so
                // a partial second carries over a restart.
                if (Count >= 1f)
                {
                    Count = 0;
                    Total--;
                }
                else
                {
                    Count += Time.deltaTime;
                }
            }
        }

    }

    public void StartTimer()
    {
        Check = true;
    }

    public void StopTimer()
    {
        Check = false;
    }
}
