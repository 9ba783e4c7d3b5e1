using UnityEngine;

/// <summary>
/// One mail of the mailbox: a click views it, the delete button deletes it.
/// </summary>
public class MailboxItem : MonoBehaviour
{
    public UILabel lblTitle;
    public UILabel lblFrom;
    public UILabel lblDate;
    public GameObject MarkUnread;
    private int id;
    private RemoveItem onView;
    private RemoveItem onDelete;

    public void init(int mail_id, string title, string from, string date, bool is_read, RemoveItem view, RemoveItem delete)
    {
        id = mail_id;
        lblTitle.text = title;
        lblFrom.text = from;
        lblDate.text = date;
        MarkUnread.SetActive(!is_read);
        // A reused row is given no callbacks and keeps those it was built with.
        if (view != null)
            onView = view;
        if (delete != null)
            onDelete = delete;
    }

    public void OnClick()
    {
        MarkUnread.SetActive(false);
        onView(id);
    }

    public void onDeleteClick()
    {
        onDelete(id);
    }
}
