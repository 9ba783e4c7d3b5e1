using System.Collections.Generic;

/// <summary>
/// The bet levels of the boards per money type, keyed by the type's name ("Gold", "Zen").
/// </summary>
public class BoardConfig
{
    public static Dictionary<string, List<int>> GameTableConfigs { get; set; }

    public static List<int> Get(TypeMoney type)
    {
        List<int> values;
        if (GameTableConfigs == null || !GameTableConfigs.TryGetValue(type.ToString(), out values))
            return new List<int>();
        return values;
    }
}
