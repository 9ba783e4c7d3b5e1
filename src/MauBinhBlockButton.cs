/*
 * Debounces a button. A click runs the Click delegate, then further clicks in the next two seconds
 * only show a toast. OnEnable clears the lock, so a re-shown button works at once.
 */
using UnityEngine;

public class MauBinhBlockButton : MonoBehaviour
{
    public EventDelegate Click;
    private float WaitTimeClick = 2f;
    private bool IsClick = true;

    void OnEnable()
    {
        IsClick = true;
        WaitTimeClick = 2f;
    }
    void Update()
    {
        if (!IsClick)
        {
            WaitTimeClick -= Time.deltaTime;
            if (WaitTimeClick <= 0)
            {
                IsClick = true;
                WaitTimeClick = 2f;
            }
        }
    }

    void OnClick()
    {
        if (IsClick)
        {
            Click.Execute();
            IsClick = false;
        }
        else
        {
            PopupToast.Show("Không thể thao tác quá nhanh !!!");
        }
    }
}
