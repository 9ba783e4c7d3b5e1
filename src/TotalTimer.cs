using UnityEngine;

/// <summary>
/// Countdown in whole seconds. It runs only while Running is true and stops itself once Total reaches
/// 0 or below.
/// </summary>
public class TotalTimer : MonoBehaviour
{


    public int Total { get; set; }
    public bool Running { get; set; }

    private float Elapsed;

    void Update()
    {
        if (Running)
        {
            if (Total <= 0)
            {
                StopTimer();
                return;
            }
            else
            {
                // The overshoot past each second is kept for the next one. Elapsed is never cleared
                // by StartTimer, so a partial second carries over a restart.
                Elapsed += Time.deltaTime;
                if (Elapsed >= 1f)
                {
                    Elapsed -= 1f;
                    Total--;
                }
            }
        }

    }

    public void StartTimer()
    {
        Running = true;
    }

    public void StopTimer()
    {
        Running = false;
    }
}
