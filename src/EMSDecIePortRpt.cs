namespace Renlera.DEC.UI
{
	/// <summary>
	/// 北京保税仓出入库清单 (DecBJEmsBill) 的打印。
	/// </summary>
	public class EMSDecIePortRpt : DecBJBillRpt
	{
		public EMSDecIePortRpt() : base("北京保税仓出入库清单", DecBJClientProxy.TABLE_TYPE_BJ_BILL)
		{
		}
	}
}
