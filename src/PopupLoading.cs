/*
 * Loading overlay kept as one lazily created instance. Show activates it but reveals the spinner
 * icon only after one second, so short waits show no icon; Hide deactivates it, or does nothing if
 * it was never built.
 */
using UnityEngine;
using System.Collections;

public class PopupLoading : PopupBase {
	public static PopupLoading instance;
    public UISprite IconLoading;	

	#region method

	public static void Show(bool shadow = true)
    {
        if (instance == null)
        {
            GameObject obj = GameController.CreatePopup("PopupLoading");
            instance = obj.GetComponent<PopupLoading>();
        }
        instance.gameObject.SetActive(true);

        instance.IconLoading.gameObject.SetActive(false);
        instance.StartCoroutine(instance.ShowIconLoading());
    }

    private IEnumerator ShowIconLoading ()
    {
        yield return new WaitForSeconds(1f);
        instance.IconLoading.gameObject.SetActive(true);
    }

	public static void Hide(){
        if (instance == null)
            return;
		instance.gameObject.SetActive(false);
	}
    #endregion
}
