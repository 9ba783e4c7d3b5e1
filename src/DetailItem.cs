/*
 * One row of the card-setting popup. It holds a user-name label and a label listing that user's
 * chosen cards, separated by commas; addCardName grows that list and deleteOneCard trims it from
 * the end.
 */
using UnityEngine;

public class DetailItem : MonoBehaviour
{
    [HideInInspector]
    public string UserName;
    public UILabel lbUserName;
    public UILabel lbContent;

    public void setName(string name)
    {
        lbUserName.text = name;
    }

    public void addCardName(string card, bool is_new = false)
    {
        if (is_new)
        {
            lbContent.text += card;
        }
        else
        {
            lbContent.text += "," + card;
        }
    }

    /// <summary>
    /// Cuts at the last comma, so "1Bich,12Co" becomes "1Bich". When no comma is left, the whole
    /// text is cleared.
    /// </summary>
    public void deleteOneCard()
    {
        string current_string = lbContent.text;
        int index = current_string.LastIndexOf(',');
        if (index > 0)
        {
            lbContent.text = current_string.Substring(0, index);
        }
        else
        {
            lbContent.text = string.Empty;
        }
    }

    public void deleteAllCard()
    {
        lbContent.text = string.Empty;
    }
}
