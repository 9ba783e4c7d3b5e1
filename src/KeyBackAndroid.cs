/*
 * Treats the Escape key as a back action for the current screen. Unity also reports the Android
 * back button as Escape. In a board it leaves the board, the board list goes back to the game
 * list, the game list asks to log out, and the login screen asks to quit. Other screens ignore the
 * key.
 */
using UnityEngine;

public class KeyBackAndroid : MonoBehaviour
{
	/// <summary>
	/// Escape closes the open popups first. Only when all popups are closed does it act on the
	/// screen instead.
	/// </summary>
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (!GameController.Instance.checkAllPopupClose ()) {
				GameController.Instance.closeAllPopup ();
			} else {
				switch (GameController.CurrentScreen) {

				case ScreenCode.IN_BOARD:
					// A ready player who is not viewing is first un-readied and, except in poker,
					// gets the ready button back. Leaving then needs confirmation, and the prompt
					// text depends on bc.waitToQuit.
					if (GameController.CurrentBoard.Status == BoardStatus.READY && Mine.Status != PlayerStatus.VIEWING) {
						GeneralBoardController bc = GameController.Instance.GeneralBoardController;
						MessageSender.MReady (false);
						if (GameController.CurrentGameId != GameCode.POKER) {
							bc.btnReady.SetActive (true);
						}
						PopupConfirm.Show (bc.waitToQuit ? Localization.Get ("cancel_leave_board") : Config.GetText ("TXT_QUEST_QUIT_BOARD"), () => {
							MessageSender.MExitBoardRequest (true);
						}, null, true);
					} else {
						// In any other board state the exit request is sent at once, with false
						// instead of true.
						MessageSender.MExitBoardRequest (false);
					}

					break;

				case ScreenCode.LIST_BOARDS:
					GameController.Instance.setScreen (ScreenCode.LIST_GAMES);
					break;

				case ScreenCode.LIST_GAMES:
					EndCallback autoLoginCallback = delegate() {
						// Logs out and shows the loading popup only after the player confirms.
						MessageSender.MLogout (true);
                        PopupLoading.Show(true);
                    };
					string message = Config.GetText ("TXT_QUEST_LOGOUT");
					PopupConfirm.Show (message, autoLoginCallback, null, true);
					break;

				case ScreenCode.LOGIN:
					EndCallback quitGame = delegate() {
						MainApplication.Instance.quitApp ();
					};
					string messageQuit = Localization.Get("quit_game");
					PopupConfirm.Show (messageQuit, quitGame, null, true);
					break;

				}
			}
		}
	}
}
