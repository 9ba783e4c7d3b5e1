/*
 * Shows the news popup as a wrap-around carousel of AdsItem entries built from a CAds array. The
 * static show method creates the popup once and reuses the instance after that. Init spawns one
 * item per entry under Grid and starts a downloadImage coroutine for each entry that has an image
 * link. CountAds counts entries still waiting for an image, and LoadingAds is hidden when it
 * reaches zero. next and previous move the centered item with wrap-around, and OnDisable tears
 * down all items so each show starts from an empty grid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Assets.Kp.References;

public class PopupAds : PopupBase
{

    public static PopupAds instance;
    public List<AdsItem> ListAds;
    public UIGrid Grid;
    public UIScrollView ListView;
    public GameObject LoadingAds;

    public int CountAds = 0;

    public void next()
    {
        UICenterOnChild centerOnChildScript = Grid.GetComponent<UICenterOnChild>(); // get the script
        if (centerOnChildScript.centeredObject == null)
            centerOnChildScript.Recenter(); // if currently no child is centered, force a recenter
        // The centered item is found by reference in ListAds, so its position in the list decides
        // which item comes next.
        int center_index = ListAds.IndexOf(centerOnChildScript.centeredObject.GetComponent<AdsItem>());
        center_index++;
        // Stepping past the last item wraps to the first; with three ads, index 2 goes to 0.
        if (center_index >= ListAds.Count)
        {
            center_index = 0;
        }
        centerOnChildScript.CenterOn(ListAds[center_index].gameObject.transform); // finally call CenterOnChild function to center on another child at your choice
    }
    public void previous()
    {
        UICenterOnChild centerOnChildScript = Grid.GetComponent<UICenterOnChild>(); // get the script
        if (centerOnChildScript.centeredObject == null)
            centerOnChildScript.Recenter(); // if currently no child is centered, force a recenter
        int center_index = ListAds.IndexOf(centerOnChildScript.centeredObject.GetComponent<AdsItem>());
        center_index--;
        if (center_index < 0)
        {
            // Stepping before the first item wraps to the last, e.g. index 0 goes to Count - 1.
            center_index = ListAds.Count - 1;
        }


        centerOnChildScript.CenterOn(ListAds[center_index].gameObject.transform); // finally call CenterOnChild function to center on another child at your choice
    }



    public void onClose()
    {
        gameObject.SetActive(false);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        if (ListAds.Count > 0)
        {
            ListAds.Clear();
        }

        Utils.cleanAllChilds(Grid.gameObject);

        // Resetting the clip offset and panel position lets the next show start scrolled to the
        // beginning.
        ListView.panel.clipOffset = Vector2.zero;

        ListView.panel.transform.localPosition = Vector3.zero;
    }


    public static void show(CAds[] list_ads)
    {
        if (instance == null)
        {
            var popup = GameController.CreatePopup("PopupAds");
            instance = popup.GetComponent<PopupAds>();
        }

        instance.Init(list_ads);
    }

    private void Init(CAds[] list_ads)
    {
        // A null or empty list hides the loading popup, shows a toast and leaves this popup
        // closed.
        if (list_ads == null || list_ads.Length == 0)
        {
            PopupLoading.Hide();
            PopupToast.Show("Chưa có tin tức!");
            return;
        }

        if (list_ads != null)
        {
            CountAds = list_ads.Length;
        }

        gameObject.SetActive(true);

        if (ListAds == null)
        {
            ListAds = new List<AdsItem>();
        }

        if (ListAds.Count > 0)
        {
            ListAds.Clear();
        }

        foreach (var item in list_ads)
        {
            GameObject assetObj = NGUITools.AddChild(Grid.gameObject, ResourceControllers.prefabAdItem);
            AdsItem adsItem = assetObj.GetComponent<AdsItem>();
            adsItem.Title = item.Title;
            adsItem.Content = item.Detail;
            adsItem.Link = item.Link;
            adsItem.LinkImage = item.LinkImage;


            var loadDatas = new object[] { item.LinkImage, adsItem.image};
            if (!string.IsNullOrEmpty(item.LinkImage))
            {
                StartCoroutine("downloadImage", loadDatas);
            }
            else if (--CountAds == 0)
            {
                LoadingAds.SetActive(false);
            }
            adsItem.show();  
            ListAds.Add(adsItem);
        }
        Grid.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();
        Grid.Reposition();
        ListView.ResetPosition();
    }

    public IEnumerator downloadImage(object[] parms)
    {
       
        WWW www = new WWW(parms[0].ToString());
        yield return www;
        // Each finished download, successful or not, lowers the pending count.
        CountAds--;
        if (string.IsNullOrEmpty(www.error))
        {
            UITexture hook = parms[1] as UITexture;
            if (www != null)
            {
                hook.mainTexture = www.texture;
            }


        }
        else {
            PopupLoading.Hide();
        }
        Debug.Log("Download" + CountAds);
        if (CountAds == 0)
        {
            Debug.Log("Done");
            LoadingAds.SetActive(false);
        }
    }
}
