using UnityEngine;

/// <summary>
/// A player's turn timer: the sprite empties over the total seconds, then calls back once.
/// </summary>
public class FillTimer : MonoBehaviour
{
    public UISprite Sprite;
    private float step;
    private float total;
    private float elapsed;
    private bool running;
    private EndCallback onEnd;

    public void setup(float step_time, int total_time, EndCallback callback = null)
    {
        step = step_time;
        total = total_time * step_time;
        onEnd = callback;
    }

    /// <summary>
    /// Starts with start seconds already gone.
    /// </summary>
    public void startTimer(int start)
    {
        elapsed = start * step;
        running = true;
        Sprite.fillAmount = total > 0 ? 1f - elapsed / total : 0f;
    }

    public void stopTimer()
    {
        running = false;
    }

    void Update()
    {
        if (!running)
            return;
        elapsed += Time.deltaTime;
        Sprite.fillAmount = total > 0 ? Mathf.Clamp01(1f - elapsed / total) : 0f;
        if (elapsed < total)
            return;
        running = false;
        if (onEnd != null)
            onEnd();
    }
}
