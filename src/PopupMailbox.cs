/*
 * Mailbox list built from GameController.ListMailbox. Init hides the pooled rows, reuses them by
 * position or adds new ones, and shows a no-mail label when the list is empty. Viewing a mail
 * opens the detail panel and sends MReadMail; closing the detail marks that mail read, lowers
 * UnRead once and rebuilds. Deleting removes the mail from the shared list, rebuilds, then sends
 * MDeleteMail.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PopupMailbox : PopupBase {

	public static PopupMailbox instance;
	public bool IsActive;
	public List<MailboxItem> MailItems;
	public UIGrid Grid;
	public UIScrollView ScrollView;
	public GameObject MailItemPref;
    public DetailMail DetailMailbox;
    public UILabel lblNoMail;
    private int CurrentDetailMailId;
    #region method

    public static void show()
    {
        if (instance == null)
        {
            GameObject go = GameController.CreatePopup("PopupMailbox");
            instance = go.GetComponent<PopupMailbox>();
        }
        instance.Init();
    }

    public void Init()
    {
		List<Mailbox> ListMailbox = GameController.ListMailbox;
		ClearList ();
		this.gameObject.SetActive (true);
        lblNoMail.gameObject.SetActive(false);
        DetailMailbox.gameObject.SetActive(false);
        // -1 marks that no mail is open in the detail panel.
        CurrentDetailMailId = -1;
        if (ListMailbox == null || ListMailbox.Count == 0)
        {
            lblNoMail.gameObject.SetActive(true);
            return;
        }

        for (int i = 0, length = ListMailbox.Count; i < length; i++) {
			Mailbox mail = ListMailbox [i];
			MailboxItem obj = null;
			if (MailItems.Count > i) {
				obj = MailItems [i];
				obj.gameObject.SetActive (true);
				obj.init (mail.Id, mail.Title, mail.From, mail.CreateAt.ToString (), mail.IsRead, null, null);
			} else {
				GameObject go = NGUITools.AddChild (Grid.gameObject, MailItemPref);
				obj = go.GetComponent<MailboxItem> ();
				MailItems.Add (obj);				
                obj.init(mail.Id, mail.Title, mail.From, mail.CreateAt.ToString(), mail.IsRead, ViewDetail, DeleteMail);
			}					
		}
		Grid.Reposition ();
		ScrollView.ResetPosition ();
    }

    public void ClearList()
    {
        foreach(MailboxItem item in MailItems)
        {
            item.gameObject.SetActive(false);
        }
    }

    public void ViewDetail(int id)
    {
        var mail = GameController.ListMailbox.FirstOrDefault(x => x.Id == id);
        if (mail == null)
            return;
        DetailMailbox.show(mail.Title, mail.From, mail.Content, mail.CreateAt.ToString());
        MessageSender.MReadMail(id);
        CurrentDetailMailId = id;
    }

    public void hideDetail()
    {
        DetailMailbox.gameObject.SetActive(false);
        //refesh Mailbox
        var mail = GameController.ListMailbox.FirstOrDefault(x => x.Id == CurrentDetailMailId);
        if (mail == null)
            return; 
        // UnRead drops only for a mail still unread, so reopening a read mail leaves the count
        // unchanged.
        if (!mail.IsRead)
            GameController.UnRead--;
        mail.IsRead = true;
        Init();
    }

    public void DeleteMail(int id)
    {
        var mail = GameController.ListMailbox.FirstOrDefault(x => x.Id == id);
        if (mail == null)
            return;
        if (!mail.IsRead)
            GameController.UnRead--;
        // The mail is removed before Init so the rebuilt list no longer shows it.
        GameController.ListMailbox.Remove(mail);
        Init();
        MessageSender.MDeleteMail(id);
    }
	#endregion

}
