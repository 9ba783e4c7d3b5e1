/// <summary>
/// Holds a card value, a player id and a meld index; PhomPlayerController matches entries by
/// CardValue.
/// </summary>
public class SendCardData {

  public SendCardData(int card_value, int player_id, int meld_index) {
    CardValue = card_value;
    PlayerId = player_id;
    MeldIndex = meld_index;
  }

  public int CardValue {
    get;
    set;
  }

  public int PlayerId {
    get;
    set;
  }

  public int MeldIndex {
    get;
    set;
  }
}
