using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board-list screen of a game: its name, its boards, and its create-board and quick-play buttons.
/// </summary>
public class PanelBoardControl : MonoBehaviour
{
    public PanelListBoard PanelListBoard;
    public UILabel lblGameName;

    public void ShowListBoard(List<CBoard> list_boards)
    {
        gameObject.SetActive(true);
        PanelListBoard.Show(list_boards);
    }

    public void SetGameCode(GameCode game_code, string game_name)
    {
        lblGameName.text = game_name;
    }

    public void onCreateBoardClick()
    {
        PopupCreateBoard.Show(true);
    }

    public void onQuickPlayClick()
    {
        PopupLoading.Show(true);
        MessageSender.MQuickPlay();
    }
}
