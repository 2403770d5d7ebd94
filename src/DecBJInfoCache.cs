/*
 * Keeps two static lookup caches shared by all callers. Each is keyed by the code passed in and is
 * never cleared, so once a lookup is stored, that code is served from memory without calling
 * DecBJClientProxy again.
 */
using System;
using System.Collections;
using System.Data;

namespace Renlera.DEC.UI
{
	/// <summary>
	/// DecBJInfoCache 的摘要说明。
	/// </summary>
	public class DecBJInfoCache
	{
		#region 保税料件总帐备案工厂内部编号
		private static Hashtable COP_EMS_NO_CACHE	= new Hashtable();
		/// <summary>
		/// Stores whatever the proxy returns, even an empty or null result, so such a code is not
		/// queried again.
		/// </summary>
		public static object GetCOP_EMS_NO(string ems_no)
		{
			if( !COP_EMS_NO_CACHE.Contains(ems_no) )
			{
				Hashtable condition = new Hashtable();
				condition.Add("EMS_NO",ems_no);

				object cop_ems_no = DecBJClientProxy.GetRefValueBySQL("GET_COP_EMS_NO", condition);

				COP_EMS_NO_CACHE.Add(ems_no,cop_ems_no);

				return cop_ems_no;
			}
			else
				return COP_EMS_NO_CACHE[ems_no];
		}
		#endregion

		#region 根据海关代码查询海关的关区代码
		private static Hashtable CUSTOMS_INFO_CACHE	= new Hashtable();
		public static object GetCUSTOMS_INFO(string customs_code)
		{
			// Returns a two-element array from the first row's first two columns. Any failure,
			// including an empty result, throws without caching, so the next call retries.
			if( !CUSTOMS_INFO_CACHE.Contains(customs_code) )
			{
				string[] area = new string[2];
				Hashtable condition = new Hashtable();
				condition.Add("CUSTOMS_CODE",customs_code);

				try
				{
					DataTable dt = DecBJClientProxy.GetParaDataTableBySQL("GET_CUSTOMS_INFO", condition);

					area[0] = dt.Rows[0][0].ToString();
					area[1] = dt.Rows[0][1].ToString();

					CUSTOMS_INFO_CACHE.Add(customs_code,area);

					return area;
				}
				catch( Exception ee)
				{
					throw new Exception("获取海关信息失败：\n"+ee.Message);
				}
			}
			else
				return CUSTOMS_INFO_CACHE[customs_code];
		}
		#endregion

	}
}
