namespace Renlera.DEC.UI
{
	/// <summary>
	/// 北京保税仓加工清单 (DecBJJGEmsBill) 的打印。
	/// </summary>
	public class DecJGEmsRpt : DecBJBillRpt
	{
		public DecJGEmsRpt() : base("北京保税仓加工清单", DecBJClientProxy.TABLE_TYPE_BJ_BILL)
		{
		}
	}
}
