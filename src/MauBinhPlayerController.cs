/*
 * Shows one player's results at a Mậu Binh table: row-type text, chi scores with a sign and
 * colour, the arranging or done state, the end-game balance and sập results. Two coroutines hide
 * results after a delay. The chi label is shared by showTurnResult and showSapResult. An
 * auto-arrangement coroutine keeps swapping random cards on screen while IsAutoArrangement stays
 * true. lblChiEndGame, EndGameEffect and ListCardItems are inherited from the base class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class MauBinhPlayerController : BasePlayerController
{
    public UILabel lblChi;

    public Color colorPositive;

    public Color colorNegative;

    public Color colorWinSapLang;

    public Color colorWinSap;

    public Color colorLoserSap;

    public UILabel lblTurnResult;

    public UILabel lblKnockOrLungResult;

    public UILabel lblDone;

    public UILabel lblArrangement;

    public UILabel lblSapType;

    public UISprite sprEffectWinBinh;

    public UISprite sprEffectLung;

    public bool IsAutoArrangement;

    public MauBinhPlayerStatus MaubinhPlayerStatus;

    /// <summary>
    /// pos indexes the GameConfigs position tables for this seat, and the row-type and knock/lung
    /// labels are placed at the same spot.
    /// </summary>
    public void initPosition(int pos)
    {
        lblTurnResult.gameObject.transform.localPosition = GameConfigs.MauBinhCardTypePos[pos];
        lblKnockOrLungResult.gameObject.transform.localPosition = GameConfigs.MauBinhCardTypePos[pos];
        lblSapType.gameObject.transform.localPosition = GameConfigs.MauBinhSapTypePos[pos];
        lblChi.gameObject.transform.localPosition = GameConfigs.MauBinhChiPos[pos];
        lblChiEndGame.gameObject.transform.localPosition = GameConfigs.MauBinhTotalChiPos[pos];
    }

    /// <summary>
    /// An empty name, which is also the default, hides the label, so showTypeCard() with no
    /// argument clears it.
    /// </summary>
    public void showTypeCard(string name = "")
    {
        if (!name.Equals(string.Empty))
        {
            lblTurnResult.gameObject.SetActive(true);
            lblTurnResult.text = name;
        }
        else
        {
            lblTurnResult.gameObject.SetActive(false);
        }
    }

    public void showKnockOrLungTypeCard(string name = "")
    {
        if (!name.Equals(string.Empty))
        {
            lblKnockOrLungResult.gameObject.SetActive(true);
            lblKnockOrLungResult.text = name;
        }
        else
        {
            lblKnockOrLungResult.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only a positive result gets a '+' added here; otherwise chi is shown as passed, so the
    /// caller supplies any minus sign. For example chi "3" with isPositive true shows "+3" in
    /// colorPositive.
    /// </summary>
    public void showTurnResult(string name, string chi, bool isPositive)
    {
        if (isPositive)
        {
            lblChi.color = colorPositive;
            chi = string.Format("+{0}", chi);
        }
        else
        {
            lblChi.color = colorNegative;
        }
        lblChi.gameObject.SetActive(true);
        lblTurnResult.gameObject.SetActive(true);
        lblChi.text = chi;
        lblTurnResult.text = name;
        // Each call restarts the hide timer, so every result stays its full 1.5 s.
        StopCoroutine("doHideTurnResult");
        StartCoroutine("doHideTurnResult");

    }

    public void showEffectWinMauBinh(bool isShow)
    {
        sprEffectWinBinh.gameObject.SetActive(isShow);
    }

    public void showEffectLung(bool isShow)
    {
        sprEffectLung.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Started by name so that StopCoroutine with the same string can cancel it.
    /// </summary>
    IEnumerator doHideTurnResult()
    {
        yield return new WaitForSeconds(1.5f);
        hideTurnResult();
    }

    public void hideTurnResult()
    {
        lblChi.gameObject.SetActive(false);
        lblTurnResult.gameObject.SetActive(false);
    }

    public void addDataLineCards(int[] cards)
    {
    }

    /// <summary>
    /// With IsShow false both labels are hidden. With IsShow true exactly one of them shows, chosen
    /// by IsDone. The done text depends on MaubinhPlayerStatus, and MAU_BINH_KNOCK gets its own
    /// text.
    /// </summary>
    public void setState(bool IsShow, bool IsDone = false)
    {
        lblArrangement.gameObject.SetActive(IsShow && !IsDone);
        lblDone.gameObject.SetActive(IsShow && IsDone);
        lblDone.text = MaubinhPlayerStatus == MauBinhPlayerStatus.MAU_BINH_KNOCK ? "MẬU BINH" : "XẾP XONG";
    }

    /// <summary>
    /// The '+' is added only above zero and int formatting supplies the minus, so 5 shows "+5", -3
    /// shows "-3" and 0 shows "0". The effect's child label gets one of three texts by sign, and a
    /// zero balance uses colorPositive.
    /// </summary>
    public void setRankInBoard(int balance)
    {
        EndGameEffect.SetActive(true);
        lblChiEndGame.gameObject.SetActive(true);
        lblChiEndGame.text = string.Format("{0}{1}", balance > 0 ? "+" : string.Empty, balance);
        if (balance > 0)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = "THẮNG";
            lblChiEndGame.color = colorPositive;
        }
        else if (balance < 0)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = "THUA";
            lblChiEndGame.color = colorNegative;
        }
        else if (balance == 0)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = "HÒA";
            lblChiEndGame.color = colorPositive;
        }
    }

    /// <summary>
    /// Stopping before starting keeps a single arrangement loop running even if this is called
    /// twice.
    /// </summary>
    public void startAutoArrangement()
    {
        IsAutoArrangement = true;
        StopCoroutine("doAutoArrangement");
        StartCoroutine("doAutoArrangement");
    }

    public void stopAutoArrangement()
    {
        IsAutoArrangement = false;
    }

    /// <summary>
    /// Each pass waits a random 0.5 to 1.5 s and picks two indices with Utils.getRandom(0, 13);
    /// equal indices make the pass do nothing. Otherwise both cards tween for 0.2 s in world space
    /// to each other's CurrentPos, their ListCardItems entries are swapped, and changeData runs
    /// with both objects.
    /// </summary>
    IEnumerator doAutoArrangement()
    {
        while (IsAutoArrangement)
        {
            float waitTime = UnityEngine.Random.Range(0.5f, 1.5f);
            yield return new WaitForSeconds(waitTime);
            int firstIndex = Utils.getRandom(0, 13);
            int secondIndex = Utils.getRandom(0, 13);
            if (firstIndex != secondIndex)
            {
                CardItemController firstCard = ListCardItems.ElementAt(firstIndex);
                MbCard firstCardScript = firstCard.GetComponent<MbCard>();
                CardItemController secondCard = ListCardItems.ElementAt(secondIndex);
                MbCard secondCardScript = secondCard.GetComponent<MbCard>();
                firstCard.GetComponent<TweenPosition>().worldSpace = true;
                secondCard.GetComponent<TweenPosition>().worldSpace = true;
                TweenPosition.Begin(firstCard.gameObject, 0.2f, secondCardScript.CurrentPos);
                TweenPosition.Begin(secondCard.gameObject, 0.2f, firstCardScript.CurrentPos);
                Utils.Swap(ref ListCardItems, firstIndex, secondIndex);
                firstCardScript.changeData(firstCard.gameObject, secondCard.gameObject, true);
            }
        }
    }

    /// <summary>
    /// A null or empty result shows nothing. A negative chi replaces the result text before the
    /// switch sets the final colour. SapType.NONE, or any type not listed, hides the sập label
    /// while the chi stays visible. For example chi -6 shows "-6" in colorNegative.
    /// </summary>
    public void showSapResult(string result, int chi, SapType sapType = SapType.NONE)
    {
        if (string.IsNullOrEmpty(result))
        {
            return;
        }

        lblSapType.gameObject.SetActive(true);
        lblSapType.text = result;
        lblChi.gameObject.SetActive(true);

        if (chi >= 0)
        {
            lblChi.color = colorPositive;
            lblChi.text = string.Format("+{0}", chi);
        }
        else
        {
            lblChi.color = colorNegative;
            lblChi.text = chi.ToString();
            lblSapType.color = colorLoserSap;
            lblSapType.text = "THUA SẬP 3 CHI";
        }

        switch (sapType)
        {
            case SapType.THANG_SAP_LANG:
                lblSapType.color = colorWinSapLang;
                break;
            case SapType.THANG_SAP_3_CHI:
                lblSapType.color = colorWinSap;
                break;
            case SapType.THUA_SAP_3_CHI:
                lblSapType.color = colorLoserSap;
                break;
            default:
                lblSapType.gameObject.SetActive(false);
                break;
        }

        // Each call starts its own 3 s hide without stopping an earlier one. lblChi is shared with
        // showTurnResult, so either timer can hide it.
        StartCoroutine(doHideSapResult());
    }

    IEnumerator doHideSapResult()
    {
        yield return new WaitForSeconds(3);
        lblSapType.gameObject.SetActive(false);
        lblChi.gameObject.SetActive(false);
    }
}
