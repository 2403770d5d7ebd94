namespace Renlera.DEC.UI
{
	/// <summary>
	/// 北京原始事务财务账用料表 (DecBJOriEmsBill) 的打印。
	/// </summary>
	public class EMSDecIoWareHouseRpt : DecBJBillRpt
	{
		public EMSDecIoWareHouseRpt() : base("北京原始事务财务账用料表", DecBJClientProxy.TABLE_TYPE_BJ_ORIBILL)
		{
		}
	}
}
