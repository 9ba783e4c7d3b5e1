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
                // The overshoot past each second is kept for the next one. Count is never cleared
                // by StartTimer, so a partial second carries over a restart.
                Count += Time.deltaTime;
                if (Count >= 1f)
                {
                    Count -= 1f;
                    Total--;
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
