using ExitGames.Client.Photon;

namespace Photon.LoadBalancing.KpServer.BaseMiniGame.Games
{
    /// <summary>
    /// A mini game that MiniGameManager registers under its code and routes its replies to.
    /// </summary>
    public interface IGame
    {
        int Code { get; set; }
        bool Enable { get; set; }
        string Name { get; set; }
        int Sort { get; set; }
        void OnCloseGame();
        void OnOperationResponse(int subOperationCode, OperationResponse operationResponse);
    }
}
