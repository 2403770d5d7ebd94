using System;
using System.Collections;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace Renlera.DEC.UI
{
	/// <summary>
	/// The bills' way to the bill database. It runs the statements the bills ask for by name, with
	/// the Hashtable's keys as the statements' parameters, against MariaDB; the connection string
	/// is the "DecBJ" entry of the host program's .config.
	/// </summary>
	public class DecBJClientProxy
	{
		public static String TABLE_TYPE_BJ_BILL = "BJBILL";
		public static String TABLE_TYPE_BJ_ORIBILL = "BJORIBILL";

		// Statements by name; {0} is the table the caller names.
		private static readonly Hashtable SQL = new Hashtable();

		static DecBJClientProxy()
		{
			SQL["GET_COP_EMS_NO"] = "SELECT COP_EMS_NO FROM CUR_EMS3_HEAD WHERE EMS_NO = @EMS_NO";
			SQL["GET_EMS_NO_BY_FAS"] = "SELECT EMS_NO FROM CUR_EMS3_HEAD WHERE FASCICLE_NO = @FASCICLE_NO";
			SQL["FetchEmsHeadData"] = "SELECT * FROM CUR_EMS3_HEAD WHERE EMS_NO = @EMS_NO";
			SQL["GET_EMS_GOODS"] = "SELECT * FROM CUR_EMS3_ORG_IMG WHERE COP_EMS_NO = @COP_EMS_NO AND COP_G_NO = @COP_G_NO";
			SQL["GET_ALL_EMS_ORG_IMG"] = "SELECT * FROM CUR_EMS3_ORG_IMG WHERE TRADE_CODE = @TRADE_CODE AND COP_EMS_NO = @COP_EMS_NO";
			SQL["GET_CUSTOMS_INFO"] = "SELECT AREA_CODE, DISTRICT_CODE FROM PARA_CUSTOMS WHERE CUSTOMS_CODE = @CUSTOMS_CODE";
			SQL["CHK_GOODS_UNIT"] = "SELECT UNIT_1, UNIT_2 FROM PARA_COMPLEX WHERE CODE_TS = @CODE_TS";
			SQL["GET_LIST_NO"] = "SELECT LIST_NO FROM {0} WHERE LIST_NO = @LIST_NO";
			SQL["GET_BILL_SEQ"] = "SELECT NEXTVAL(DEC_BJBILL_SEQ)";
			SQL["GET_ORIBILL_SEQ"] = "SELECT NEXTVAL(DEC_BJORIBILL_SEQ)";
			SQL["GET_LIST_TYPE"] = "SELECT LIST_NO, I_E_MARK, LIST_TYPE FROM {0} WHERE EMS_LIST_NO = @EMS_LIST_NO AND EMS_NO = @EMS_NO";
			SQL["GET_BILL_QTY"] = "SELECT RELATED_LIST_NO, QTY, EXTEND_NUMBER1 FROM {0} WHERE LIST_NO = @LIST_NO";
			// A declared, pending or approved bill may not be saved again; a draft or a returned
			// one may. A change may not be declared while one is declared or pending.
			SQL["CHECK_BILL_SAVED_STATUS"] = "SELECT STATUS FROM DEC_BJBILL_STATUS WHERE LIST_NO = @LIST_NO AND STATUS IN ('1','2','3')";
			SQL["CHECK_ORIBILL_SAVED_STATUS"] = "SELECT STATUS FROM DEC_BJORIBILL_STATUS WHERE LIST_NO = @LIST_NO AND STATUS IN ('1','2','3')";
			SQL["CHECK_MODBILL_SAVED_STATUS"] = "SELECT STATUS FROM DEC_BJBILL_STATUS WHERE LIST_NO = @LIST_NO AND STATUS IN ('1','2')";
			SQL["CHECK_MODORIBILL_SAVED_STATUS"] = "SELECT STATUS FROM DEC_BJORIBILL_STATUS WHERE LIST_NO = @LIST_NO AND STATUS IN ('1','2')";
		}

		private DecBJClientProxy()
		{
		}

		#region Connection
		private static MySqlConnection Open()
		{
			MySqlConnection conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["DecBJ"].ConnectionString);
			conn.Open();
			// The bills' SQL is written for Oracle, where '' is NULL.
			using (MySqlCommand cmd = new MySqlCommand("SET SESSION sql_mode = CONCAT(@@sql_mode, ',EMPTY_STRING_IS_NULL')", conn))
				cmd.ExecuteNonQuery();
			return conn;
		}

		private static MySqlCommand Command(MySqlConnection conn, MySqlTransaction trans, string sql, Hashtable args)
		{
			MySqlCommand cmd = new MySqlCommand(sql, conn, trans);
			if (args != null)
				foreach (DictionaryEntry arg in args)
					cmd.Parameters.AddWithValue("@" + arg.Key, arg.Value);
			return cmd;
		}

		private static DataTable Query(string sql, Hashtable args)
		{
			DataTable dt = new DataTable();
			using (MySqlConnection conn = Open())
			using (MySqlDataAdapter adapter = new MySqlDataAdapter(Command(conn, null, sql, args)))
				adapter.Fill(dt);
			return dt;
		}

		private static string Scalar(string sql, Hashtable args)
		{
			using (MySqlConnection conn = Open())
			{
				object value = Command(conn, null, sql, args).ExecuteScalar();
				return value == null || value == DBNull.Value ? null : value.ToString();
			}
		}

		private static string Named(string sqlId, string tableName)
		{
			string sql = (string)SQL[sqlId];
			if (sql == null)
				throw new ArgumentException("未知的查询：" + sqlId);
			return string.Format(sql, tableName);
		}
		#endregion

		#region Reference and parameter data
		public static string GetRefValueBySQL(string sqlId, Hashtable args)
		{
			return Scalar(Named(sqlId, null), args);
		}

		public static DataTable GetRefDataTable(string sqlId, Hashtable args)
		{
			return Query(Named(sqlId, null), args);
		}

		public static DataTable GetParaDataTableBySQL(string sqlId, Hashtable args)
		{
			return Query(Named(sqlId, null), args);
		}
		#endregion

		#region Bill data
		public static string GetValueBySQL(string sqlId, string tableName, Hashtable args)
		{
			string value = Scalar(Named(sqlId, tableName), args);
			return value == null ? string.Empty : value;
		}

		public static DataTable GetDataTableBySQL(string sqlId, string tableName, Hashtable args)
		{
			return Query(Named(sqlId, tableName), args);
		}

		/// <summary>
		/// Fills STATUS, HEAD, LIST and SIGN with the bill's rows; "" or the error text.
		/// </summary>
		public static string UpdateDataSet(ref DataSet dataSet, string listNo, string tableType)
		{
			string prefix = "DEC_" + tableType + "_";
			Hashtable args = new Hashtable();
			args.Add("LIST_NO", listNo);
			try
			{
				using (MySqlConnection conn = Open())
				{
					foreach (string member in new string[] { "STATUS", "HEAD", "LIST", "SIGN" })
					{
						string sql = "SELECT * FROM " + prefix + member + " WHERE LIST_NO = @LIST_NO";
						if (member == "LIST")
							sql += " ORDER BY LIST_G_NO";
						using (MySqlDataAdapter adapter = new MySqlDataAdapter(Command(conn, null, sql, args)))
							adapter.Fill(dataSet, member);
					}
				}
			}
			catch (Exception e)
			{
				return e.Message;
			}
			return string.Empty;
		}

		/// <summary>
		/// In one transaction: removes the bill's earlier rows from the named tables when it was
		/// saved before, then runs both arrays.
		/// </summary>
		public static void ExecuteSqlForWriteBscBill(ArrayList sqlArray, ArrayList sqlArray2, Hashtable tableNames, string listNoLatest)
		{
			ArrayList deletes = new ArrayList();
			if (listNoLatest != null && listNoLatest != string.Empty)
				deletes.AddRange(tableNames.Values);
			Execute(deletes, listNoLatest, sqlArray, sqlArray2);
		}

		public static void ExecuteSqlForDeleteCurrentBill(ArrayList sqlArray, Hashtable tableNames, string listNo, string operatorCode, string emsNo, string modNum, string copCode, string currentListNo)
		{
			Execute(new ArrayList(tableNames.Values), listNo, sqlArray);
		}

		public static void ExecuteSqlForDeleteCurrentBillInEms(ArrayList sqlArray, Hashtable tableNames, string listNo, string operatorCode, string emsNo, string modNum, string copCode, string currentListNo, bool isCollected, string tempSeqNo)
		{
			Execute(new ArrayList(tableNames.Values), listNo, sqlArray);
		}

		private static void Execute(ArrayList deleteFrom, string listNo, params ArrayList[] sqlArrays)
		{
			Hashtable args = new Hashtable();
			args.Add("LIST_NO", listNo);
			using (MySqlConnection conn = Open())
			using (MySqlTransaction trans = conn.BeginTransaction())
			{
				foreach (string tableName in deleteFrom)
					Command(conn, trans, "DELETE FROM " + tableName + " WHERE LIST_NO = @LIST_NO", args).ExecuteNonQuery();
				foreach (ArrayList sqlArray in sqlArrays)
					foreach (string sql in sqlArray)
						Command(conn, trans, sql, null).ExecuteNonQuery();
				trans.Commit();
			}
		}

		/// <summary>
		/// NOTE_NUM of the related item less (flag 1) or plus (flag 0) SumQty.
		/// </summary>
		public static void ExecuteSqlForCountQty(int flag, string sumTableName, Hashtable args)
		{
			string sql = "UPDATE " + sumTableName + " SET NOTE_NUM = NVL(NOTE_NUM, 0) " + (flag == 1 ? "-" : "+")
				+ " @SumQty WHERE LIST_NO = @LIST_NO AND LIST_G_NO = @LIST_G_NO";
			using (MySqlConnection conn = Open())
				Command(conn, null, sql, args).ExecuteNonQuery();
		}

		public static void ExecuteSqlForFormInsert(string tableName, string fieldNames, string fieldValues)
		{
			using (MySqlConnection conn = Open())
				Command(conn, null, "INSERT INTO " + tableName + " (" + fieldNames + ") VALUES(" + fieldValues + ")", null).ExecuteNonQuery();
		}
		#endregion

		#region Related bills
		/// <summary>
		/// Each related bill's EMS_LIST_NO, in the order given, or null.
		/// </summary>
		public static object[] GetRelatedInfo(string[] relatedListNos, string headTableName)
		{
			object[] result = new object[relatedListNos.Length];
			for (int i = 0; i < relatedListNos.Length; i++)
			{
				Hashtable args = new Hashtable();
				args.Add("LIST_NO", relatedListNos[i]);
				result[i] = Scalar("SELECT EMS_LIST_NO FROM " + headTableName + " WHERE LIST_NO = @LIST_NO", args);
			}
			return result;
		}

		// The approved tables a kind of bill draws on, and the kind's own list table.
		private static string RelatedTable(string kind, string ieFlag, string member)
		{
			return kind == "ORIBILL" && ieFlag != "E" ? "CUR_DEC_BJORIBILL_" + member : "CUR_DEC_BJBILL_" + member;
		}

		private static string OwnListTable(string kind)
		{
			return kind == "ORIBILL" ? "DEC_BJORIBILL_LIST" : "DEC_BJBILL_LIST";
		}

		// What a related item still has for a bill: its QTY less NOTE_NUM, plus what the bill's
		// saved rows already draw from it.
		private static string StockSql(string kind)
		{
			return "NVL(r.QTY, 0) - NVL(r.NOTE_NUM, 0) + NVL((SELECT SUM(o.QTY) FROM " + OwnListTable(kind)
				+ " o WHERE o.LIST_NO = @OWN_LIST_NO AND o.RELATED_LIST_NO = r.LIST_NO AND o.EXTEND_NUMBER1 = r.LIST_G_NO), 0)";
		}

		public static double GetCurrentStockAmount(string kind, string relatedListNo, string relatedListGNo, string listNo, string ieFlag, bool isModify2, string inoutMode)
		{
			Hashtable args = new Hashtable();
			args.Add("LIST_NO", relatedListNo);
			args.Add("LIST_G_NO", relatedListGNo);
			args.Add("OWN_LIST_NO", listNo);
			string stock = Scalar("SELECT " + StockSql(kind) + " FROM " + RelatedTable(kind, ieFlag, "LIST")
				+ " r WHERE r.LIST_NO = @LIST_NO AND r.LIST_G_NO = @LIST_G_NO", args);
			return stock == null ? 0 : double.Parse(stock);
		}

		/// <summary>
		/// NOTE_NUM of the bill's own approved item: what other bills already draw from it.
		/// </summary>
		public static double GetUsedAmount(string kind, string listNo, string listGNo)
		{
			Hashtable args = new Hashtable();
			args.Add("LIST_NO", listNo);
			args.Add("LIST_G_NO", listGNo);
			string used = Scalar("SELECT NOTE_NUM FROM CUR_" + OwnListTable(kind) + " WHERE LIST_NO = @LIST_NO AND LIST_G_NO = @LIST_G_NO", args);
			return used == null ? 0 : double.Parse(used);
		}

		/// <summary>
		/// The approved related items with that goods number on that filing and trade code, with
		/// their stock for this bill.
		/// </summary>
		public static DataTable CallEmsByCOP_G_NO_Handler(string kind, string emsNo, string copGNo, string tradeCo, string inOutMode, string listNo, string ieFlag)
		{
			Hashtable args = new Hashtable();
			args.Add("EMS_NO", emsNo);
			args.Add("COP_G_NO", copGNo);
			args.Add("TRADE_CO", tradeCo);
			args.Add("OWN_LIST_NO", listNo);
			DataTable dt = Query("SELECT r.LIST_NO, r.LIST_G_NO, r.COP_G_NO, r.EM_G_NO, r.CODE_T, r.CODE_S, r.G_NAME, r.G_ENG_NAME,"
				+ " r.G_MODEL, r.UNIT, r.UNIT_1, r.UNIT_2, r.COUNTRY_CODE, r.DEC_PRICE, r.CURR, " + StockSql(kind) + " AS STOCK_AMOUNT"
				+ " FROM " + RelatedTable(kind, ieFlag, "LIST") + " r JOIN " + RelatedTable(kind, ieFlag, "HEAD") + " h ON h.LIST_NO = r.LIST_NO"
				+ " WHERE h.EMS_NO = @EMS_NO AND r.COP_G_NO = @COP_G_NO AND h.TRADE_CO = @TRADE_CO ORDER BY r.LIST_NO, r.LIST_G_NO", args);
			dt.TableName = "RELATED_BILL";
			return dt;
		}
		#endregion
	}
}
