using Assets.Kp.Base;
using Photon.LoadBalancing.KpServer.Games;

/// <summary>
/// The top players by Gem (topZen) and by Xu (topGold), on tag 402.
/// </summary>
public class Ranking : JsonServiceClient
{
    private static Ranking instance;

    public static Ranking GetInstance()
    {
        if (instance == null)
            instance = new Ranking();
        return instance;
    }

    protected override int getMessageTag()
    {
        return 402;
    }

    public void GetTopZen()
    {
        SendResquest(new RequestBase() { Data = { ["codeRun"] = "topZen" } });
    }

    public void GetTopGold()
    {
        SendResquest(new RequestBase() { Data = { ["codeRun"] = "topGold" } });
    }
}
