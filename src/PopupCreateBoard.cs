/*
 * A popup for creating a game board. Bet values come from BoardConfig for the current money type,
 * and the slider picks one. onCreateBoard turns the value into its index in that list and sends it
 * with the board type, SOLO or DEFAULT. UpdateBoard creates the popup if needed and shows the
 * server's status text, taken from response parameter 1.
 */
using System.Linq;
using UnityEngine;
using ExitGames.Client.Photon;

public class PopupCreateBoard : PopupBase {
    public static PopupCreateBoard instance;
    public UIInput inputBoardName;
    public UIPopupList pulValue;
    public UIToggle tglSolo;
    public UIToggle tglDefault;
    public UIButton btnCreateBoard;
    public UIButton btnCancel;
    public UILabel StatusLb;
    public CCreateBoardSlider SliderBalance;
    private TypeBoard TBoard;

    public static void Show(bool show) {
        CreatePopup();
        instance.gameObject.SetActive(show);
    }

    /// <summary>
    /// Lazily creates the instance; button handlers are wired only on that first creation.
    /// </summary>
    private static void CreatePopup() {
        if (instance == null) {

            var go = GameController.CreatePopup("PopupCreateBoard");
            instance = go.GetComponent<PopupCreateBoard>();
            if (instance.btnCreateBoard != null) {
                EventDelegate.Set(instance.btnCreateBoard.onClick, () => { instance.onCreateBoard(); });
            }
            if (instance.btnCancel != null) {
                EventDelegate.Set(instance.btnCancel.onClick, () => { instance.onCancel(); });
            }
            instance.StatusLb.text = string.Empty;
        }
    }

    public static void UpdateBoard(OperationResponse operation_response) {
        CreatePopup();
        instance.StatusLb.text = string.Format("* {0}", (string)operation_response[(byte)1]);
    }

    public void setTypeBoardSolo() {
        TBoard = TypeBoard.SOLO;
    }
    public void setTypeBoardDefault() {
        TBoard = TypeBoard.DEFAULT;
    }

    /// <summary>
    /// Sends the index of the slider value, not the value itself. With values [1000, 5000, 10000]
    /// and slider 5000, index 1 is sent. If the value is not in the list, nothing is sent, but the
    /// popup still closes.
    /// </summary>
    private void onCreateBoard() {
        long money = SliderBalance.Value;
        int _indexMoneyBet = -1;
        var LitValueStrMoney = BoardConfig.Get(GameController.TypeMoneyBet);
        _indexMoneyBet = LitValueStrMoney.FindIndex(x => x == money);
        if (_indexMoneyBet != -1) {
            PopupLoading.Show(false);
            MessageSender.MCreateBoard(string.Empty, GameController.TypeMoneyBet, _indexMoneyBet, TBoard);
        }
        this.gameObject.SetActive(false);
    }

    private void onCancel() {
        if (instance == null) return;
        instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Every opening resets the status text, refills the value list, and restores SOLO with its
    /// toggle. With no bet values, a confirm without cancel is shown and the popup deactivates,
    /// although the slider is still given the empty list.
    /// </summary>
    protected override void OnEnable() {
        base.OnEnable();
        StatusLb.text = string.Empty;
        pulValue.Clear();

        var LitValueStrMoney = BoardConfig.Get(GameController.TypeMoneyBet);
        for (int i = 0; i < LitValueStrMoney.Count; i++) {
            pulValue.AddItem(LitValueStrMoney[i].ToString());
        }
        if (LitValueStrMoney.Count > 0)
            pulValue.value = LitValueStrMoney[0].ToString();
        tglSolo.Set(true, true);
        tglDefault.Set(false, true);
        TBoard = TypeBoard.SOLO;

        var balance = BoardConfig.Get(GameController.TypeMoneyBet);
        if (balance.Count <= 0) {
            PopupConfirm.Show("Đã có lỗi xảy ra, vui lòng thử lại sau", null, null, false);
            this.gameObject.SetActive(false);
        }

        SliderBalance.show(balance);
    }
}
