/*
 * Chat reply window for one friend. setTitleId picks the friend, and show and OnShowAllText append
 * JSON chat entries to the text list. OnSubmitText sends the filtered input to that friend through
 * MessageSender.MSendMailBox.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class PopupReply : MonoBehaviour {

	public int FriendId { get; set;}
	public string DisplayName { get; set;}
	public UILabel lblTitle;
	public UIInput inpReply;
	public GameObject ReplyObject;
	public UITextList areaTextList;
	public UIButton btnClose;

	public void setTitleId(int friend_id, string display_name){
		FriendId = friend_id;
		DisplayName = display_name;
		lblTitle.text = display_name;
	}

	public void show(string data)
	{
		// Expects the keys DisplayName and Content plus a boolean IsReply; the reply box is shown
		// only when IsReply is true.
		Dictionary<string, object> chat = JsonMapper.ToObject<Dictionary<string, object>>(data);
		
		areaTextList.Add(chat["DisplayName"]+ ": " + chat["Content"]);
		ReplyObject.SetActive((bool)chat["IsReply"]);
	}
	
	public void OnSubmitText()
	{
		if (areaTextList != null)
		{
			var mes = NGUIText.StripSymbols (inpReply.value);
			// Messages of 40 or more characters after symbol stripping are rejected with a toast;
			// 39 characters are allowed.
			if( !string.IsNullOrEmpty(mes) && mes.Length >= 40){
				PopupToast.Show(Localization.Get("text_limit_40"));
				return;
			}
			if (!string.IsNullOrEmpty(mes))
			{
				// Utils.CheckBadWord filters the text before it is sent.
				MessageSender.MSendMailBox(FriendId,Utils.CheckBadWord(mes));
				inpReply.value=string.Empty;
				// Refocuses the input so another line can be typed right away.
				inpReply.isSelected =true;
			}
		}
	}
	
	void OnEnable()
	{
		if (areaTextList!=null)
		{
			// The history is cleared each time the window is enabled, so callers refill it.
			areaTextList.Clear();
		}

	}
	
	public void OnShowAllText(string[] messages) 
	{
		// Entries are added from the last array element to the first.
		for (int i = messages.Length -1 ; i >= 0;i--)
		{
			Dictionary<string,object> chat = JsonMapper.ToObject<Dictionary<string,object>>(messages[i]);
			if (areaTextList!=null)
			{
				areaTextList.Add(chat["DisplayName"]+ ": " + chat["Content"]);
			}
		}
	}
	
	public void OnHideWindowChat()
	{
		// Hides only while active, and only if btnClose is assigned.
		if (btnClose != null && gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}
}
