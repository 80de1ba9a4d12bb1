/// <summary>
/// Holds stock, loan and attachment counters as plain fields, with no logic.
/// </summary>
public class CompanyData
{
	public int stockTotalLv;
	public int stockValueLv;
	public int currentStock;
	public int originalLoanTime;
	public int remainLoanTime;
	public int attachingStock;
	public int attachingCoin;
}
