/// <summary>
/// Message object carrying one unsigned integer item identifier, itemId.
/// </summary>
public class MsgPrchItem
{
    public uint itemId;
}
