using System.Collections.Generic;

/// <summary>
/// The server's configuration and the client's texts. GetText reads the same text table as
/// Localization.Get.
/// </summary>
public class Config
{
    public static ConfigData DataConfig { get; set; }

    /// <summary>
    /// The quick chat texts of the lobby.
    /// </summary>
    public static List<string> chatTexts = new List<string>
    {
        "Chào cả nhà!",
        "Nhanh lên nào!",
        "Chơi hay quá!",
        "Đen quá!",
        "Hẹn gặp lại!",
    };

    /// <summary>
    /// The quick chat emoticons of the lobby, by sprite name.
    /// </summary>
    public static List<string> chatEmotions = new List<string>
    {
        "emo_1",
        "emo_2",
        "emo_3",
        "emo_4",
        "emo_5",
    };

    public static string GetText(string key)
    {
        return Localization.Get(key);
    }
}
