/// <summary>
/// Callback signatures for chat text, an item id, a long value and an end.
/// </summary>
public delegate void QuickChat(string text);

public delegate void RemoveItem(int id);

public delegate void SlderCallBack(long value);

public delegate void EndCallback();
