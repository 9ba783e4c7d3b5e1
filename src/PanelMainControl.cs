/*
 * Switches between the main-game and mini-game lists and wires the toolbar buttons to their
 * handlers in Awake. Buttons left unassigned are skipped. EventDelegate.Set replaces any delegates
 * already on a button's onClick.
 */
using UnityEngine;

public class PanelMainControl : MonoBehaviour {
	public PanelListGame pnMainGame;
	public PanelListGame pnMiniGame;
	public UIButton btnMainGame;
	public UIButton btnMiniGame;
	public UIButton btnVip;
	public UIButton btnEvent;
	public UIButton btnNew;
	public UIButton btnTounament;
	public UIButton btnRanking;
	public UIButton btnGift;
	public PanelListBoard pnListBoard;
	void Awake() {
		if(btnMainGame != null) {
			EventDelegate.Set(btnMainGame.onClick, delegate() {
				onGameCardClick();
			});
		}
		if(btnMiniGame != null) {
			EventDelegate.Set(btnMiniGame.onClick, delegate() {
				onMiniGameClick();
			});
		}
		if(btnVip != null) {
			EventDelegate.Set(btnVip.onClick, delegate() {
				onVipClick();
			});
		}
		if(btnEvent != null) {
			EventDelegate.Set(btnEvent.onClick, delegate() {
				onEventClick();
			});
		}
		if(btnNew != null) {
			EventDelegate.Set(btnNew.onClick, delegate() {
				onNewsClick();
			});
		}
		if(btnTounament != null) {
			EventDelegate.Set(btnTounament.onClick, delegate() {
				onTournamentClick();
			});
		}
		if(btnRanking != null) {
			EventDelegate.Set(btnRanking.onClick, delegate() {
				onRankingClick();
			});
		}
		if(btnGift != null) {
			EventDelegate.Set(btnGift.onClick, delegate() {
				onGiftClick();
			});
		}
	}
	/// <summary>
	/// Both lists are built first, each only on its first call; the main-game tab is then selected
	/// so it shows by default.
	/// </summary>
	public void show()
	{
		gameObject.SetActive (true);
		pnMainGame.show();
		pnMiniGame.showMiniGame();
		onGameCardClick();
	}
	/// <summary>
	/// Exactly one of the two list panels stays active after either tab handler runs.
	/// </summary>
	public void onGameCardClick() {		
		pnMainGame.gameObject.SetActive(true);
		pnMiniGame.gameObject.SetActive(false);
	}
	public void onMiniGameClick() {
		pnMainGame.gameObject.SetActive(false);
		pnMiniGame.gameObject.SetActive(true);
	}
	public void onVipClick() {
		PopupToast.Show(Localization.Get("comming_soon"));
	}
	public void onNewsClick() {
		// The loading popup is shown before the advertisement list is requested.
		PopupLoading.Show(true);
		MessageSender.MGetListAdvertisement();
	}
	public void onTournamentClick() {
		PopupToast.Show(Localization.Get("comming_soon"));
	}
    public void onGiftClick()
    {

    }
    public void onEventClick()
    {

    }
    public void onRankingClick()
    {
		PopupRankings.Show(0);
    }
}
