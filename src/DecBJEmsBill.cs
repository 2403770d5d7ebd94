/*
 * Backs one list bill on top of BscBill. The constant table names feed the base class, and calls
 * to DecBJClientProxy supply related numbers, stock amounts, sequence numbers, reference data and
 * the delete. FormValues reads the collected flag from the head row, and that flag then steers
 * GetRelatedInfo, the submit check, the delete and the quantity methods, so it must run before
 * them. LogicCheckForSubmit collects every problem into one message instead of stopping at the
 * first. For collected lists the quantity overrides do nothing, so stock totals are left
 * untouched.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace Renlera.DEC.UI
{
	/// <summary>
	/// 北京保税仓出入库清单。
	/// </summary>
	public class DecBJEmsBill : BscBill
	{
		/// <summary>
		/// Returned by the overriding properties below, so the base class reads and writes these
		/// tables for this bill type.
		/// </summary>
		private const string statusTableName	= "DEC_BJBILL_STATUS";
		private const string headTableName		= "DEC_BJBILL_HEAD";
		private const string listTableName		= "DEC_BJBILL_LIST";
		private const string signTableName		= "DEC_BJBILL_SIGN";
		private const string modSignTableName	= "DEC_MOD_BJBILL_SIGN";
		private const string tableType			= "BJBILL";

		/// <summary>
		/// Set only in FormValues from EXTEND_FIELD1, so it stays false until the head row has been
		/// loaded.
		/// </summary>
		private bool isCollected;

		public DecBJEmsBill(string ieFlag, string copCode, string copName, string operatorCode)
			: base(ieFlag, copCode, copName, operatorCode)
		{
			listType = "C";
			isCollected = false;
		}

		public DecBJEmsBill(string listNo, string ieFlag, string copCode, string copName, string operatorCode)
			: this(ieFlag, copCode, copName, operatorCode)
		{
			// ListNo is assigned after the chained constructor runs, so the base constructor sees
			// no list number.
			ListNo = listNo;
		}

		#region 表名属性
		public override string TableType
		{
			get { return tableType; }
		}

		public override string StatusTableName
		{
			get { return statusTableName; }
		}

		public override string HeadTableName
		{
			get { return headTableName; }
		}

		public override string ListTableName
		{
			get { return listTableName; }
		}

		public override string SignTableName
		{
			get { return signTableName; }
		}

		public override string ModSignTableName
		{
			get { return modSignTableName; }
		}
		#endregion

		public bool IsCollected
		{
			get { return isCollected; }
		}

		protected override void FormValues()
		{
			base.FormValues();
			// A value starting with '1' marks the list as collected: "10" gives true, while "" or
			// "01" gives false. The length test keeps an empty field from failing on index 0.
			string extendField = headRow["EXTEND_FIELD1"].ToString();
			if( extendField.Length > 0 && extendField[0] == '1' )
				isCollected = true;
			else
				isCollected = false;
		}

		protected override void GetRelatedInfo()
		{
			// Adds the column on first use so the loop below can write into it.
			if( listTable.Columns.IndexOf("EMS_LIST_NO") == -1 )
				listTable.Columns.Add("EMS_LIST_NO");

			if( listTable.Rows.Count > 0 )
			{
				// The array is filled in row order and the proxy's answer is read back in the same
				// order, so element i belongs to row i.
				string[] relatedListNos = new string[listTable.Rows.Count];
				string headTable;
				// Collected lists look up their related list numbers in a different head table.
				if( isCollected )
					headTable = "CUR_DEC_BJORIBILL_HEAD";
				else
					headTable = "CUR_DEC_BJBILL_HEAD";

				int index = 0;
				foreach( DataRow row in listTable.Rows )
				{
					relatedListNos[index++] = row["RELATED_LIST_NO"].ToString();
				}

				object[] emsListNos = DecBJClientProxy.GetRelatedInfo(relatedListNos, headTable);

				index = 0;
				foreach( DataRow row in listTable.Rows )
				{
					string emsListNo = (string)emsListNos[index++];
					// A null entry leaves that row's EMS_LIST_NO as it was.
					if( emsListNo != null )
						row["EMS_LIST_NO"] = emsListNo;
				}
			}
		}

		#region 取备案料件信息
		/// <summary>
		/// Resolves reference data in three lookups: ems_no is sent as FASCICLE_NO to get an
		/// EMS_NO, that gives COP_EMS_NO, and TRADE_CO plus COP_EMS_NO fetch the rows. If the first
		/// lookup finds nothing, the empty table made here is returned, so callers must accept zero
		/// rows.
		/// </summary>
		public DataTable GetRelatedRefData()
		{
			DataTable dt = new DataTable("CUR_EMS3_ORG_IMG_OR_CUR_EMS3_ORG_EXG");
			string emsNo = ems_no;
			string tradeCo = headRow["TRADE_CO"].ToString();
			string copEmsNo = string.Empty;

			Hashtable condition = new Hashtable();
			condition.Add("FASCICLE_NO", emsNo);
			emsNo = DecBJClientProxy.GetRefValueBySQL("GET_EMS_NO_BY_FAS", condition);

			if( emsNo != string.Empty && emsNo != null )
			{
				condition.Clear();
				condition.Add("EMS_NO", emsNo);
				copEmsNo = DecBJClientProxy.GetRefValueBySQL("GET_COP_EMS_NO", condition);
			}

			if( copEmsNo != string.Empty )
			{
				condition.Clear();
				condition.Add("TRADE_CODE", tradeCo);
				condition.Add("COP_EMS_NO", copEmsNo);
				dt = DecBJClientProxy.GetRefDataTable("GET_ALL_EMS_ORG_IMG", condition);
			}

			return dt;
		}
		#endregion

		/// <summary>
		/// Fetches candidate stock rows, then lowers each row's STOCK_AMOUNT by the QTY already
		/// entered on this list for the same goods number, source list and source item, and drops
		/// rows with nothing left.
		/// </summary>
		public override DataTable CallEmsByCOP_G_NO_Handler(string strEmsNo, string strCopGNo, string strTradeCo, string inOutMode, out string errMsg)
		{
			errMsg = string.Empty;
			DataTable dt = new DataTable("RELATED_BILL");

			try
			{
				dt = DecBJClientProxy.CallEmsByCOP_G_NO_Handler("BILL", strEmsNo, strCopGNo, strTradeCo, inOutMode, list_no, IeFlag);
			}
			catch( Exception ee )
			{
				// On a proxy failure the caller gets an empty table and the message in errMsg; the
				// exception does not escape.
				errMsg = ee.Message;
				return dt;
			}

			if( dt.Rows.Count > 0 )
			{
				foreach( DataRow row in dt.Rows )
				{
					DataView view = new DataView(listTable);
					// Matches this list's rows by COP_G_NO, by RELATED_LIST_NO equal to the source
					// LIST_NO, and by EXTEND_NUMBER1 equal to the source LIST_G_NO, which is
					// inserted unquoted as a number.
					view.RowFilter = "COP_G_NO='" + CommonFunc.RepInvdChar(row["COP_G_NO"].ToString())
						+ "' AND RELATED_LIST_NO='" + CommonFunc.RepInvdChar(row["LIST_NO"].ToString())
						+ "' AND EXTEND_NUMBER1=" + row["LIST_G_NO"].ToString();

					double stockAmount = 0d;
					try
					{
						// An unparsable amount counts as 0, and so does an unparsable QTY in the
						// loop below.
						stockAmount = double.Parse(row["STOCK_AMOUNT"].ToString());
					}
					catch
					{
					}

					foreach( DataRowView rowView in view )
					{
						try
						{
							stockAmount -= double.Parse(rowView["QTY"].ToString());
						}
						catch
						{
						}
					}

					// Example: a stock of 100 with list rows of 30 and 50 leaves 20, which is
					// kept; a stock of 100 with list rows of 60 and 40 leaves 0, and that row is
					// deleted.
					if( stockAmount > 0d )
						row["STOCK_AMOUNT"] = stockAmount;
					else
						row.Delete();
				}

				// Commits the deletions, so Rows.Count below counts only the rows still available.
				dt.AcceptChanges();

				if( dt.Rows.Count == 0 )
					errMsg = "该项商品可出库数量为零(其他未审核通过的清单占用)";
			}

			return dt;
		}

		public override string GetListNoFromSequence()
		{
			string listNo = string.Empty;
			try
			{
				// On failure the error is shown and an empty string is returned, so callers must
				// treat an empty result as no number.
				listNo = DecBJClientProxy.GetValueBySQL("GET_BILL_SEQ", string.Empty, new Hashtable());
			}
			catch( Exception ee )
			{
				MessageBox.Show(ee.Message);
			}
			return listNo;
		}

		public override bool DeleteCurrentBill()
		{
			// Sends the pending quantity SQL, the five table names and the status row's EMS_NO and
			// MOD_NUM to one proxy call. True means only that the call returned without throwing.
			ArrayList sqlArray = new ArrayList();
			// Goes into sqlArray, so it runs with the delete or not at all. For collected lists the
			// override skips it.
			AddSubtractQtySQL(ListTableName, "cur_dec_bjbill_list", list_no, ref sqlArray);

			Hashtable tableNames = new Hashtable();
			tableNames.Add("ModSignTableName", ModSignTableName);
			tableNames.Add("StatusTableName", StatusTableName);
			tableNames.Add("HeadTableName", HeadTableName);
			tableNames.Add("ListTableName", ListTableName);
			tableNames.Add("SignTableName", SignTableName);

			try
			{
				DecBJClientProxy.ExecuteSqlForDeleteCurrentBillInEms(sqlArray, tableNames, ListNo, Operator_Code, statusRow["EMS_NO"].ToString(), statusRow["MOD_NUM"].ToString(), Cop_Code, list_no, isCollected, tempSeqNo);
				return true;
			}
			catch( Exception ee )
			{
				MessageBox.Show(ee.Message);
				return false;
			}
		}

		#region 提交前逻辑检查
		/// <summary>
		/// Appends one line to LogicCheckResult for each problem found and returns true only when
		/// there are none. The only early exit is a failure while loading reference data.
		/// </summary>
		protected override bool LogicCheckForSubmit(out string LogicCheckResult, int maxErrCount)
		{
			LogicCheckResult = string.Empty;

			// Each head field is paired with the label whose upper-cased name, minus its first
			// five characters, equals the field name; that label's text names the field in the
			// message.
			string[] headFields = new string[] {
				"EMS_NO", "TRADE_CO", "TRADE_NAME", "AGENT_CODE", "AGENT_NAME", "OWNER_CODE", "OWNER_NAME", "I_E_PORT",
				"MASTER_CUSTOMS", "WAREHOUSE_INOUT_MODE", "BILL_NO", "SUBBILL_NO", "INVOICE_NO", "TRAF_MODE", "TRADE_MODE", "TRANS_MODE" };

			foreach( Control control in headControl.Controls )
			{
				if( control.GetType() != typeof(Label) )
					continue;

				for( int i = 0; i < headFields.Length; i++ )
				{
					if( control.Name.ToUpper().Remove(0, 5) != headFields[i] )
						continue;

					if( isCollected )
					{
						if( headFields[i] == "BILL_NO" || headFields[i] == "INVOICE_NO" )
							continue;
					}
					else if( ieFlag == "E" && (headFields[i] == "BILL_NO" || headFields[i] == "SUBBILL_NO") )
					{
						continue;
					}

					// BILL_NO and SUBBILL_NO are left out of the emptiness check for every list.
					if( headFields[i] == "BILL_NO" || headFields[i] == "SUBBILL_NO" )
						continue;

					string value = headRow[headFields[i]].ToString();
					if( value == null || value == string.Empty )
						LogicCheckResult = LogicCheckResult + "表头" + control.Text + "不能为空\n";
				}
			}

			try
			{
				// Substring fails on an empty EMS_NO and the empty catch swallows it, so an empty
				// number gets no prefix message here; the emptiness check above reports it if its
				// label exists.
				string firstChar = headRow["EMS_NO"].ToString().Substring(0, 1);
				if( firstChar != "K" && firstChar != "J" )
					LogicCheckResult = LogicCheckResult + "北京保税仓表头帐册编号：必须以“K”或“J”开头\n";
			}
			catch
			{
			}

			// Both codes must be exactly 10 characters long.
			if( headRow["TRADE_CO"].ToString().Length != 10 )
				LogicCheckResult = LogicCheckResult + "经营单位代码必须为10位\n";
			if( headRow["AGENT_CODE"].ToString().Length != 10 )
				LogicCheckResult = LogicCheckResult + "申报单位代码必须为10位\n";

			string gMark = headRow["G_MARK"].ToString();
			if( gMark != "3" && gMark != "4" )
				LogicCheckResult = LogicCheckResult + "料件/成品标志必须为“3”或“4”\n";

			string[] listFields;
			// Numbers starting with K0100 use the list without EM_G_NO, so that field is required
			// only for other numbers.
			if( !headRow["EMS_NO"].ToString().StartsWith("K0100", StringComparison.Ordinal) )
			{
				listFields = new string[] {
					"COP_G_NO", "CODE_T", "G_NAME", "G_ENG_NAME", "UNIT", "UNIT_1", "QTY", "COUNTRY_CODE",
					"DEC_TOTAL", "DEC_PRICE", "CURR", "DUTY_MODE", "USE_TYPE", "RELATED_LIST_NO", "INVOICE_NO", "EM_G_NO" };
			}
			else
			{
				listFields = new string[] {
					"COP_G_NO", "CODE_T", "G_NAME", "G_ENG_NAME", "UNIT", "UNIT_1", "QTY", "COUNTRY_CODE",
					"DEC_TOTAL", "DEC_PRICE", "CURR", "DUTY_MODE", "USE_TYPE", "RELATED_LIST_NO", "INVOICE_NO" };
			}

			if( listTable.DefaultView.Count <= 0 )
			{
				LogicCheckResult = LogicCheckResult + "商品列表录入不能为空\n";
			}
			else
			{
				Control.ControlCollection listControls = listControl.Controls;

				// 按字段顺序排列标签控件，以便按序号取标签文字
				for( int h = 0; h < listFields.Length; h++ )
				{
					// The search starts at h because positions before h already hold the labels
					// placed by earlier passes. If a field has no label, position h keeps whatever
					// control is already there.
					for( int i = h; i < listControls.Count; i++ )
					{
						Control control = listControls[i];
						if( control.GetType() == typeof(Label) && control.Name.ToUpper().Remove(0, 5) == listFields[h] )
						{
							listControls.SetChildIndex(control, h);
							break;
						}
					}
				}

				DataTable refData;
				try
				{
					// A failure here ends the check at once with false, because the comparisons
					// below need refData.
					refData = GetRelatedRefData();
				}
				catch( Exception ee )
				{
					LogicCheckResult = LogicCheckResult + "取备案信息表出错：" + ee.Message;
					return false;
				}

				for( int m = 0; m < listTable.DefaultView.Count; m++ )
				{
					DataRow row = listTable.DefaultView[m].Row;
					string itemPrefix = "商品列表第" + (m + 1).ToString();

					for( int o = 0; o < listFields.Length; o++ )
					{
						// RELATED_LIST_NO is required except on non-collected import lists,
						// INVOICE_NO only on non-collected import lists, USE_TYPE not on export
						// lists, and G_ENG_NAME never.
						if( ieFlag == "I" && !isCollected && listFields[o] == "RELATED_LIST_NO" )
							continue;
						if( listFields[o] == "INVOICE_NO" && (ieFlag != "I" || isCollected) )
							continue;
						if( ieFlag == "E" && listFields[o] == "USE_TYPE" )
							continue;
						if( listFields[o] == "G_ENG_NAME" )
							continue;

						string value = row[listFields[o]].ToString();
						if( value == null || value == string.Empty )
							LogicCheckResult = LogicCheckResult + itemPrefix + "项" + listControls[o].Text + "录入不能为空\n";
					}

					double qty = 0d;
					try
					{
						qty = double.Parse(row["QTY"].ToString());
					}
					catch
					{
					}

					// On non-collected export lists, the available stock of the source item is
					// reduced by the QTY of matching rows on this list. The loop stops at the
					// first row whose LIST_G_NO exceeds m. Example: a stock of 100 and earlier
					// rows of 40 and 30 leave 30, so a QTY of 50 is reported.
					if( ieFlag == "E" && !isCollected )
					{
						string relatedListNo = row["RELATED_LIST_NO"].ToString();
						string relatedListGNo = row["EXTEND_NUMBER1"].ToString();
						double stockAmount = GetCurrentStockAmount(relatedListNo, relatedListGNo);

						DataView view = new DataView(listTable);
						// An empty EXTEND_NUMBER1 is matched with IS NULL; any other value is
						// matched as an unquoted number.
						view.RowFilter = "RELATED_LIST_NO='" + CommonFunc.RepInvdChar(relatedListNo) + "' AND EXTEND_NUMBER1" + (relatedListGNo == string.Empty ? " IS NULL" : "=" + relatedListGNo);
						for( int u = 0; u < view.Count; u++ )
						{
							if( m < int.Parse(view[u].Row["LIST_G_NO"].ToString()) )
								break;
							try
							{
								stockAmount -= double.Parse(view[u].Row["QTY"].ToString());
							}
							catch( Exception ee )
							{
								MessageBox.Show("error:" + ee.ToString());
							}
						}

						if( qty > stockAmount )
							LogicCheckResult = LogicCheckResult + itemPrefix + "项商品的申报数量大于可出库数量\n";
					}

					// On a modifying import list, QTY may not fall below the amount already
					// shipped out, looked up by the one-based item number m + 1.
					if( ieFlag == "I" && IsModify2 )
					{
						double usedAmount = GetUsedAmount(list_no, (m + 1).ToString());
						if( qty < usedAmount )
							LogicCheckResult = LogicCheckResult + itemPrefix + "项商品的申报数量小于已出库数量\n";
					}

					string inoutModeValue = headRow["WAREHOUSE_INOUT_MODE"].ToString();
					// The comparison runs only for import lists with inout mode 101 and some
					// reference data; items whose COP_G_NO is not in refData are not compared.
					if( ieFlag == "I" && inoutModeValue == "101" && refData.DefaultView.Count > 0 )
					{
						string copGNo = row["COP_G_NO"].ToString();
						DataRow[] refRows = refData.Select("COP_G_NO = '" + CommonFunc.RepInvdChar(copGNo) + "'");
						if( refRows.Length > 0 )
						{
							string codeTS = refRows[0]["CODE_T_S"].ToString().Trim();
							string codeT = string.Empty;
							string codeS = string.Empty;
							try
							{
								// Example: CODE_T_S "1234567890" splits into "12345678" and "90".
								// A shorter value leaves one or both parts empty, and an empty
								// part is not compared.
								codeT = codeTS.Substring(0, 8);
								codeS = codeTS.Substring(8, 2);
							}
							catch
							{
							}

							if( codeT != string.Empty && codeT != row["CODE_T"].ToString() )
								LogicCheckResult = LogicCheckResult + itemPrefix + "项商品的商品编号与备案数据不一致\n";
							if( codeS != string.Empty && codeS != row["CODE_S"].ToString() )
								LogicCheckResult = LogicCheckResult + itemPrefix + "项商品的附加编号与备案数据不一致\n";
							// The remaining fields are compared only when the reference value is
							// set, using object Equals, so a difference in type or spacing counts
							// as a mismatch.
							if( refRows[0]["G_NAME"] != DBNull.Value && !refRows[0]["G_NAME"].Equals(row["G_NAME"]) )
								LogicCheckResult = LogicCheckResult + itemPrefix + "项商品的商品中文名称与备案数据不一致\n";
							if( refRows[0]["G_ENG_NAME"] != DBNull.Value && !refRows[0]["G_ENG_NAME"].Equals(row["G_ENG_NAME"]) )
								LogicCheckResult = LogicCheckResult + itemPrefix + "项商品的商品英文名称与备案数据不一致\n";
							if( refRows[0]["G_MODEL"] != DBNull.Value && !refRows[0]["G_MODEL"].Equals(row["G_MODEL"]) )
								LogicCheckResult = LogicCheckResult + itemPrefix + "项商品的规格型号与备案数据不一致\n";
							if( refRows[0]["UNIT"] != DBNull.Value && !refRows[0]["UNIT"].Equals(row["UNIT"]) )
								LogicCheckResult = LogicCheckResult + itemPrefix + "项商品的计量单位与备案数据不一致\n";
							if( refRows[0]["UNIT_1"] != DBNull.Value && !refRows[0]["UNIT_1"].Equals(row["UNIT_1"]) )
								LogicCheckResult = LogicCheckResult + itemPrefix + "项商品的法定单位与备案数据不一致\n";
							if( refRows[0]["UNIT_2"] != DBNull.Value && !refRows[0]["UNIT_2"].Equals(row["UNIT_2"]) )
								LogicCheckResult = LogicCheckResult + itemPrefix + "项商品的第二单位与备案数据不一致\n";
						}
					}

					Hashtable condition = new Hashtable();
					// An empty CODE_S is filled with "00" to form the CODE_TS lookup key.
					if( row["CODE_S"].ToString() == string.Empty )
						condition.Add("CODE_TS", row["CODE_T"].ToString() + "00");
					else
						condition.Add("CODE_TS", row["CODE_T"].ToString() + row["CODE_S"].ToString());

					DataTable unitTable = DecBJClientProxy.GetParaDataTableBySQL("CHK_GOODS_UNIT", condition);
					if( unitTable == null || unitTable.Rows.Count == 0 )
					{
						LogicCheckResult = LogicCheckResult + itemPrefix + "项商品的商品编码在参数库中查询不到\n";
					}
					else
					{
						if( row["UNIT_1"].ToString() != unitTable.Rows[0]["UNIT_1"].ToString() )
						{
							LogicCheckResult = LogicCheckResult + itemPrefix + "项商品的法定计量单位与商品编号不一致，";
							LogicCheckResult = LogicCheckResult + "应为 " + unitTable.Rows[0]["UNIT_1"].ToString() + "\n";
						}

						// When the parameter row has no second unit, the item's UNIT_2 must be
						// null or empty; otherwise the two must match as text.
						if( unitTable.Rows[0]["UNIT_2"] == DBNull.Value )
						{
							if( row["UNIT_2"] != DBNull.Value && row["UNIT_2"].ToString() != string.Empty )
								LogicCheckResult = LogicCheckResult + itemPrefix + "项商品的第二计量单位与商品编号不一致，应为空\n";
						}
						else if( row["UNIT_2"].ToString() != unitTable.Rows[0]["UNIT_2"].ToString() )
						{
							LogicCheckResult = LogicCheckResult + itemPrefix + "项商品的第二计量单位与商品编号不一致，";
							LogicCheckResult = LogicCheckResult + "应为 " + unitTable.Rows[0]["UNIT_2"].ToString() + "\n";
						}
					}
				}
			}

			return LogicCheckResult == string.Empty;
		}
		#endregion

		/// <summary>
		/// Proxy errors are swallowed and read as zero stock, so any positive QTY then fails the
		/// export check.
		/// </summary>
		protected override double GetCurrentStockAmount(string relatedListNo, string relatedListGNo)
		{
			try
			{
				return DecBJClientProxy.GetCurrentStockAmount("BILL", relatedListNo, relatedListGNo, list_no, ieFlag, isModify2, inoutMode);
			}
			catch( Exception )
			{
				return 0d;
			}
		}

		private double GetUsedAmount(string listNo, string listGNo)
		{
			try
			{
				// A failed lookup counts as nothing shipped out.
				return DecBJClientProxy.GetUsedAmount("BILL", listNo, listGNo);
			}
			catch( Exception )
			{
				return 0d;
			}
		}

		public override void Print()
		{
			// Prints only when a non-empty latest number is returned, and moves list_no to that
			// number first.
			string latestListNo = GetLatestListNo();
			if( latestListNo != string.Empty && latestListNo != null )
			{
				list_no = latestListNo;
				EMSDecIePortRpt report = new EMSDecIePortRpt();
				report.Print(latestListNo);
			}
		}

		#region 数量增减（集报清单不处理）
		/// <summary>
		/// For collected lists, none of these four methods builds SQL or changes quantities.
		/// </summary>
		public override void AddSubtractQtySQL(string ListTableName, string SumTableName, string strListNo, ref ArrayList SqlArray)
		{
			if( IsCollected )
				return;
			base.AddSubtractQtySQL(ListTableName, SumTableName, strListNo, ref SqlArray);
		}

		public override void AddPlusQtySql(string SumTableName, DataRow row, ref ArrayList SqlArray)
		{
			if( IsCollected )
				return;
			base.AddPlusQtySql(SumTableName, row, ref SqlArray);
		}

		public override void AddSubtractQty(string ListTableName, string SumTableName, string strListNo)
		{
			if( IsCollected )
				return;
			base.AddSubtractQty(ListTableName, SumTableName, strListNo);
		}

		public override void AddPlusQty(string SumTableName, DataRow row)
		{
			if( IsCollected )
				return;
			base.AddPlusQty(SumTableName, row);
		}
		#endregion

		public bool CheckModBillSavedStatus()
		{
			// No list number means there is nothing to check, so the operation is allowed.
			if( ListNo == string.Empty || ListNo.Trim() == "" )
				return true;

			string sqlKey = "CHECK_MODBILL_SAVED_STATUS";
			string codeListName = "DecBJBillStatus";
			DataTable dt;
			Hashtable condition = new Hashtable();
			condition.Add("LIST_NO", ListNo);

			try
			{
				dt = DecBJClientProxy.GetDataTableBySQL(sqlKey, "", condition);
			}
			catch( Exception ee )
			{
				MessageBox.Show(ee.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}

			// Any row found means the list is in a state where it may not be changed; a query
			// error refuses as well.
			if( dt.Rows.Count > 0 )
			{
				// The first column of the first row is a status code, shown as text through the
				// DecBJBillStatus code list.
				MessageBox.Show("当前清单所处状态为[" + Renlera.Common.Data.CodeListSet.CLS.Code2Value(codeListName, dt.Rows[0][0].ToString()) + "]，不许操作！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			else
				return true;
		}
	}
}
