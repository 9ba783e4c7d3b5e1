/*
 * Sends the gift event's four requests on message tag 406, told apart only by their codeRun value.
 * Each reply, matched by the codeRun it echoes, goes to whichever PopupEvent is stored in
 * popupEvent.
 */
using System.Linq;
using Assets.Kp.Base;
using Photon.LoadBalancing.KpServer.Games;
using SimpleJSON;

/// <summary>
/// The gift event, on tag 406: the gifts left, the guide, opening a gift and the history. Each
/// reply goes to the open PopupEvent.
/// </summary>
public class GiftEventClient : JsonServiceClient
{
    private static GiftEventClient instance;
    public static PopupEvent popupEvent;

    public static GiftEventClient GetInstance()
    {
        if (instance == null)
        {
            instance = new GiftEventClient();
            // The response handler is wired only when the instance is first created, so every
            // reply of the single instance goes through onResponse.
            instance.OnGotResponse = instance.onResponse;
        }
        return instance;
    }

    protected override int getMessageTag()
    {
        return 406;
    }

    public void GetGiftCount()
    {
        SendResquest(new RequestBase() { Data = { ["codeRun"] = "getGiftCount" } });
    }

    public void GetGuide()
    {
        SendResquest(new RequestBase() { Data = { ["codeRun"] = "getGuide" } });
    }

    public void OpenGift()
    {
        SendResquest(new RequestBase() { Data = { ["codeRun"] = "openGift" } });
    }

    public void GetHistory()
    {
        SendResquest(new RequestBase() { Data = { ["codeRun"] = "getHistory" } });
    }

    private void onResponse(ResponseBase response)
    {
        // With no popup stored, replies are dropped.
        if (popupEvent == null)
            return;
        JSONNode data = response.Data["data"];
        switch ((string)response.Data["codeRun"])
        {
            case "getGiftCount":
                popupEvent.GiftCount = data["giftCount"].AsInt;
                break;
            case "getGuide":
                popupEvent.GetGuideDone(data["title"], data["guide"]);
                break;
            case "openGift":
                // Missing data passes null instead of a history entry.
                popupEvent.OpenGiftDone(data == null ? null : toHistory(data));
                break;
            case "getHistory":
                // Each child of data becomes one history entry, in the reply's order.
                popupEvent.GetHistoryDone(data.Children.Select(toHistory).ToArray());
                break;
        }
    }

    private static GiftEventHistoryData toHistory(JSONNode item)
    {
        // moneyType arrives as an integer and is cast to TypeMoney.
        return new GiftEventHistoryData
        {
            GiftCount = item["giftCount"].AsInt,
            DateTime = item["dateTime"],
            MoneyType = (TypeMoney)item["moneyType"].AsInt,
            Value = item["value"].AsLong,
        };
    }
}
