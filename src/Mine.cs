using System;

/// <summary>
/// The logged-in user. Balance changes are announced through OnZenChange and OnGoldChange.
/// </summary>
public class Mine
{
    public static int Id { get; set; }
    public static string Name { get; set; }
    public static string DisplayName { get; set; }
    public static string Password { get; set; }
    public static string FacebookId { get; set; }
    public static string FacebookName { get; set; }
    public static string PhoneNumber { get; set; }
    public static int Level { get; set; }
    public static bool AlowInvitePlay { get; set; } = true;
    public static PlayerStatus Status { get; set; }
    public static bool IsBoardOwner { get; set; }
    public static int ServerPosition { get; set; }

    public static event Action OnZenChange;
    public static event Action OnGoldChange;

    private static long _zen;
    public static long Zen
    {
        get { return _zen; }
        set
        {
            _zen = value;
            if (OnZenChange != null)
                OnZenChange();
        }
    }

    private static long _gold;
    public static long Gold
    {
        get { return _gold; }
        set
        {
            _gold = value;
            if (OnGoldChange != null)
                OnGoldChange();
        }
    }

    /// <summary>
    /// The log-in reply's values. The password is the one the user logs in with again on a
    /// reconnect; pwd is the server's copy and is not kept.
    /// </summary>
    public static void init(int id, string name, string password, string pwd, long gold, long zen, bool hadGift, string facebookId, string phoneNumber, int level)
    {
        Id = id;
        Name = name;
        DisplayName = name;
        if (!string.IsNullOrEmpty(password))
            Password = password;
        Gold = gold;
        Zen = zen;
        FacebookId = facebookId;
        PhoneNumber = phoneNumber;
        Level = level;
    }

    /// <summary>
    /// The server's balance update; the reason tells what changed it.
    /// </summary>
    public static void setBalance(long zen, long gold, int reason = 0)
    {
        Zen = zen;
        Gold = gold;
    }

    /// <summary>
    /// The balance of one currency, as a board reports it for the currency it is played in.
    /// </summary>
    public static void setBalance(long balance, TypeMoney type)
    {
        if (type == TypeMoney.Gold)
            Gold = balance;
        else
            Zen = balance;
    }

    public static void setAlowInvitePlay(bool alow)
    {
        AlowInvitePlay = alow;
        MessageSender.MUpdateAlowInvitePlay(alow);
    }

    public static void clearUserInfor()
    {
        Id = 0;
        Name = string.Empty;
        DisplayName = string.Empty;
        Password = string.Empty;
        FacebookId = string.Empty;
        FacebookName = string.Empty;
        PhoneNumber = string.Empty;
        Level = 0;
        Status = PlayerStatus.NONE;
        IsBoardOwner = false;
        ServerPosition = 0;
        Zen = 0;
        Gold = 0;
    }
}
