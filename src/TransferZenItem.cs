/// <summary>
/// Holds the nickname, Zen amount, reason and OTP code for one transfer.
/// </summary>
public class TransferZenItem
{
	public string NickName;

	public long Zen;

	public string Reason;

	public string OTPCode;
}
