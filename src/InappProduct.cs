/// <summary>
/// A shop product: the resource and amount granted, and its price type and amount.
/// </summary>
internal class InappProduct
{
	public string Sku;
	public ResType Reward;
	public int Value;
	public ResType BuyType;
	public int BuyValue;
}
