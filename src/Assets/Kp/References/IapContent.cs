/*
 * Plain data fields for one purchasable product: price, zen amount and product id.
 */
namespace Assets.Kp.References
{
	public class IapContent
	{
		public string amount;
		public int amountVND;
		public int zen;
		public string productId;
		public string subscription;
	}
}
