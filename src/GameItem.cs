using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;
using UnityEngine;

/// <summary>
/// A game tile of the lobby or a mini game icon; a click runs what it was given. Tai Xiu's shows
/// the round's short info.
/// </summary>
public class GameItem : MonoBehaviour
{
    public UISprite Background;
    public UILabel lblName;
    public TaixiuShortInfoItem TaixiuShortInfo;
    private EndCallback onClick;

    public void init(CGame game, GameCode game_id, EndCallback callback)
    {
        show(game_id, game.Name, GameConfigs.GameItemMainBackgrounds, callback);
    }

    /// <summary>
    /// A mini game; in a board it shows the small round icon.
    /// </summary>
    public void init(IGame game, EndCallback callback, bool in_board = false)
    {
        show((GameCode)game.Code, game.Name, in_board ? GameConfigs.GMiniInBoard : GameConfigs.GameItemMiniBackgrounds, callback);
    }

    /// <summary>
    /// An icon of a game that the server does not list, such as LO_DE.
    /// </summary>
    public void initFakeMiniGame(GameCode game_id, EndCallback callback)
    {
        string name;
        GameConfigs.GMiniName.TryGetValue(game_id, out name);
        show(game_id, name, GameConfigs.GMiniInBoard, callback);
    }

    private void show(GameCode game_id, string name, System.Collections.Generic.Dictionary<GameCode, string> sprites, EndCallback callback)
    {
        onClick = callback;
        TaixiuShortInfo.gameObject.SetActive(game_id == GameCode.TAI_XIU);
        lblName.text = name;
        string sprite;
        if (sprites.TryGetValue(game_id, out sprite))
            Background.spriteName = sprite;
    }

    public void OnClick()
    {
        if (onClick != null)
            onClick();
    }
}
