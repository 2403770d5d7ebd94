/*
 * Handles a raw-transaction material bill as a BscBill subclass. It fixes listType to "A", names
 * its DataSet tables, and sends its server calls through DecBJClientProxy under the "ORIBILL" key.
 * GetRelatedInfo and CallEmsByCOP_G_NO_Handler look up the related bills that list rows point to,
 * through RELATED_LIST_NO and EXTEND_NUMBER1. LogicCheckForSubmit checks required fields,
 * available quantities, returned quantities and units before submit. The quantity-sum overrides
 * ignore the table name passed in and choose their own summary table from IeFlag.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace Renlera.DEC.UI
{
	/// <summary>
	///  北京原始事务财务账用料表
	/// </summary>
	public class DecBJOriEmsBill : BscBill
	{
		/// <summary>
		/// The TableType property below returns DecBJClientProxy's constant, not this field.
		/// </summary>
		public static String TABLE_TYPE_BJ_ORIBILL = "BJORIBILL";

		const string CLASS_NAME = "DecBJOriEmsBill->";
		
		//表头和表体的表名称,DataSet里面存放时候的名称
		const string statusTableName = "DEC_BJORIBILL_STATUS";
		const string headTableName	   = "DEC_BJORIBILL_HEAD";
		const string listTableName	   = "DEC_BJORIBILL_LIST";
		const string signTableName = "DEC_BJORIBILL_SIGN";
		const string modSignTableName = "DEC_MOD_BJORIBILL_SIGN";

		/// <summary>
		/// Passes the import/export flag, company and operator to BscBill. An ieFlag of "E" later
		/// selects the export-side tables and messages in several methods here.
		/// </summary>
		public DecBJOriEmsBill(string ieFlag, string copCode, string copName, string operatorCode):base(ieFlag, copCode, copName, operatorCode)
		{
			//财务事务账用料表的listTyp固定为"A"
			listType = "A";
		}

		/// <summary>
		/// Opens an existing bill. It chains to the first constructor so listType is still set,
		/// then assigns ListNo.
		/// </summary>
		public DecBJOriEmsBill(string listNo, string ieFlag, string copCode, string copName, string operatorCode):this(ieFlag, copCode, copName, operatorCode)
		{
			ListNo = listNo;
		}
		/// <summary>
		/// 表类型，在ManageBill方法里调用
		/// </summary>
		public override string TableType
		{
			get
			{
				// Reads the proxy's constant rather than TABLE_TYPE_BJ_ORIBILL declared above.
				return DecBJClientProxy.TABLE_TYPE_BJ_ORIBILL;
			}
		}
		public override string StatusTableName
		{
			get
				{
					return statusTableName;
				}
		}
		public override string HeadTableName
		{
			get
			{
					return headTableName;
			}
		}
		public override string ListTableName
		{
			get
			{
					return listTableName;
			}
		}
		public override string SignTableName
		{
			get
			{
					return signTableName;
			}
		}
		public override string ModSignTableName
		{
			get
			{
					return modSignTableName;
			}
		}
        /// <summary>
        /// Asks the server for the next bill number through the SQL key GET_ORIBILL_SEQ, with no
        /// arguments.
        /// </summary>
        public override string GetListNoFromSequence()
        {
            string ori_bill_no = string.Empty;

            try
            {
                ori_bill_no = DecBJClientProxy.GetValueBySQL("GET_ORIBILL_SEQ", string.Empty, new System.Collections.Hashtable());
            }
            catch (Exception exMsg)
            {
                // On failure the user sees the message and the method returns an empty string, so
                // callers must treat empty as no number.
                MessageBox.Show("获取序列号出错: " + exMsg.Message);
            }

            return ori_bill_no;
        }

		protected override double GetCurrentStockAmount(string relatedListNo, string relatedListGNo)
		{
			//根据进出口标志获取已登记数量
			try
			{
				// Any proxy error yields 0 available, so LogicCheckForSubmit then rejects every
				// positive quantity on that row.
				return DecBJClientProxy.GetCurrentStockAmount("ORIBILL", relatedListNo, relatedListGNo, list_no, ieFlag, isModify2,inoutMode);
			}
			catch(Exception)
			{
				return 0;
			}
		}
		
		private double GetUsedAmount(string listNo, string listGNo)
		{
			try
			{
				// Returns the quantity already returned against a line of this bill. An error
				// yields 0, which lets the not-below-returned check pass.
				return DecBJClientProxy.GetUsedAmount("ORIBILL", listNo, listGNo);
			}
			catch(Exception){return 0;}
		}

		/// <summary>
		/// 从当前保税清单得到备案编号和使用范围
		/// </summary>
		protected override void GetRelatedInfo()
		{
			//从当前保税清单获取备案编号和使用范围
			//设置listTable的字段EMS_LIST_NO为当前保税清单内部预录入号（原始事务清单可能以保税清单为背景）
			//EMS_CODE传码由当前保税清单带出
			try
			{
				//EMS_NO在保税清单表头
				if(listTable.Columns.IndexOf("EMS_LIST_NO") == -1)
					listTable.Columns.Add("EMS_LIST_NO");

				//循环listTable的行,从保税清单取得备案号、使用范围
				if(listTable.Rows.Count > 0)
				{
					// Collects the related bill numbers in row order. The proxy's result array is
					// read back by the same index, so both must stay aligned.
					string[] relatedListNos = new string[listTable.Rows.Count];
					// Export bills look up bill heads, and all other flags look up raw-bill heads.
					string tableName = (ieFlag == "E") ? "CUR_DEC_BJBILL_HEAD" : "CUR_DEC_BJORIBILL_HEAD";
					int n = 0;
					foreach(DataRow row in listTable.Rows)
					{
						string emsListNo = row["RELATED_LIST_NO"].ToString();
						relatedListNos[n++] = emsListNo;
					}
					object[] records = DecBJClientProxy.GetRelatedInfo(relatedListNos, tableName);
					n = 0;
					foreach(DataRow row in listTable.Rows)
					{
						// A null entry leaves that row's EMS_LIST_NO unchanged. The empty catch
						// below keeps whatever rows were filled before an error.
						string emsListNo = (string)records[n++];
						if(emsListNo != null)
							row["EMS_LIST_NO"] = emsListNo;
					}
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// 根据企业商品项编号保税清单商品项顺序号获取已登记数量
		/// </summary>
		/// <param name="strEmsNo"></param>
		/// <param name="strCopGNo"></param>
		/// <param name="strTradeCo"></param>
		/// <param name="inOutMode"></param>
		/// <param name="errMsg"></param>
		/// <returns></returns>
		public override DataTable CallEmsByCOP_G_NO_Handler(string strEmsNo, string strCopGNo, string strTradeCo, string inOutMode, out string errMsg)
		{
			// An empty errMsg on return means no lookup error and at least one usable row, or an
			// empty result.
			errMsg = string.Empty;

			//rtnRelatedBill表示CallEmsByCOP_G_NO_Handler反回的报文对应返回的RELATED_BILL表
			DataTable rtnRelatedBill = new DataTable("RELATED_BILL");

			try
			{
				rtnRelatedBill = DecBJClientProxy.CallEmsByCOP_G_NO_Handler("ORIBILL", strEmsNo, strCopGNo, strTradeCo, inOutMode, list_no, IeFlag);
			}
			catch(Exception eMsg)
			{
				//查找出错
				errMsg = eMsg.Message;
				// On a proxy failure the caller gets the empty RELATED_BILL table together with
				// the error text.
				return rtnRelatedBill;
			}
			//原始清单和保税清单是多对多的关系
			if (rtnRelatedBill.Rows.Count > 0)
			{
				// Row.Delete only marks rows, so the loop can keep walking Rows. AcceptChanges
				// afterwards removes the marked ones.
				foreach(DataRow row in rtnRelatedBill.Rows)
				{
					//查找保税清单中某一项料件的已登记数量
					DataView dvListTable = new DataView(this.listTable);
					// Finds rows of this bill that already draw on the same item: same COP_G_NO,
					// RELATED_LIST_NO equal to the returned LIST_NO, and EXTEND_NUMBER1 equal to
					// the returned LIST_G_NO. The number is inserted unquoted.
					dvListTable.RowFilter = "COP_G_NO='"+CommonFunc.RepInvdChar(row["COP_G_NO"].ToString())+"' AND RELATED_LIST_NO='"+CommonFunc.RepInvdChar(row["LIST_NO"].ToString())+"' AND EXTEND_NUMBER1="+row["LIST_G_NO"].ToString();
				
					double stockAmount = 0;
					try
					{
						// An unparsable STOCK_AMOUNT stays 0, so the row is dropped below.
						stockAmount = double.Parse(row["STOCK_AMOUNT"].ToString());	//电子帐册项下已使用量
					}catch{}
				
					//从查找的清单项数量中减去该项已使用的数量
					foreach(DataRowView drv in dvListTable)
					{
						try
						{
							// Example: with STOCK_AMOUNT 100 and two matching rows of QTY 30 and
							// 20, 50 remains and is written back as STOCK_AMOUNT.
							stockAmount -= double.Parse(drv["QTY"].ToString());
						}catch{}
					}
					
					//已使用的数量>0时，清单可选，STOCK_AMOUNT修改为计算过的数值
					if(stockAmount > 0)
					{
						row["STOCK_AMOUNT"] = stockAmount;
					}
					else
					{
						//实用量<=0，非法数据，删除行
						row.Delete();
					}
				}

				//回写数据集
				rtnRelatedBill.AcceptChanges();

				//表不存在行，不可选报
				if(rtnRelatedBill.Rows.Count==0)
                    errMsg = "该项商品可" + (ieFlag == "E" ? "出" : "入") + "库数量为零（其他未审核通过的清单占用）";
			}
			// errMsg is set only when every returned row was removed.
			return rtnRelatedBill;
		}

		/// <summary>
		/// 准备提交前进行必要的逻辑检查
		/// </summary>
		protected override bool LogicCheckForSubmit(out string LogicCheckResult, int maxErrCount)
		{
			LogicCheckResult = string.Empty;
			int numErrs = 0;
			// Required head fields. Each is matched to a Label whose name, after its first five
			// characters, equals the field name.
			noEmptyHead = new string[] 
				{
					"EMS_NO",
					"TRADE_CO",
					"TRADE_NAME",
					"OWNER_CODE",
					"OWNER_NAME",
                    "WAREHOUSE_INOUT_MODE",
                    "TRANS_MODE",
                    "TRADE_MODE"
				};
			//检查表头不能有空值
			foreach(Control ctrl in headControl.Controls)
			{
				// Only Labels are checked. Remove(0,5) requires every Label name to be at least
				// five characters long.
				if(ctrl.GetType() == typeof(Label))
				{
					for(int i=0; i<noEmptyHead.Length; i++)
						if(ctrl.Name.ToUpper().Remove(0,5) == noEmptyHead[i])
						{
							string tmp = headRow[noEmptyHead[i]].ToString();
							if(tmp == null || tmp == string.Empty)
							{
								numErrs ++;
								if(numErrs > maxErrCount)
								{
									LogicCheckResult += "\n表头有更多错误...";
									// This break leaves only the field loop. The check after it
									// stops the control loop as well.
									break;
								}
								LogicCheckResult += "表头:" + ctrl.Text + "不能为空\n";
							}
							break;
						}
				}
				if(numErrs > maxErrCount)
				{
					break;
				}
			}

			string[] noEmptyList;
			// EMS_NO values starting with "K0100" use the second list, which drops EM_G_NO from
			// the required fields.
			if(!headRow["EMS_NO"].ToString().StartsWith("K0100", StringComparison.Ordinal))
			{
				//非保税维修
				noEmptyList = new string[] 
					{
						"COP_G_NO",
						"CODE_T",
						"G_NAME",
						"G_ENG_NAME",
						"QTY",
						"UNIT",
						"COUNTRY_CODE",
						"DEC_PRICE",
						"CURR",
						"DUTY_MODE",
						"USE_TYPE",
						"RELATED_LIST_NO",
						"EM_G_NO"
					};
			}
			else
			{
				//保税维修
				noEmptyList = new string[] 
					{
						"COP_G_NO",
						"CODE_T",
						"G_NAME",
						"G_ENG_NAME",
						"QTY",
						"UNIT",
						"COUNTRY_CODE",
						"DEC_PRICE",
						"CURR",
						"DUTY_MODE",
						"USE_TYPE",
						"RELATED_LIST_NO"
					};
			}

			//检查表体不能有空值
			if(this.listTable.DefaultView.Count <= 0)
			{
				// An empty list view counts as one error and skips all row checks.
				numErrs ++;
				LogicCheckResult += "商品列表录入不能为空\n";
			}
			else
			{
				//重新排序控件,以便与noEmptyList对应
				for(int i=0; i<noEmptyList.Length; i++)
				{
					// Moves the Label for noEmptyList[i] to child index i, so
					// listControl.Controls[i].Text below gives that field's caption. The search
					// starts at i because lower indexes are already placed.
					for(int j=i; j<this.listControl.Controls.Count; j++)
					{
						Control ctrl = this.listControl.Controls[j];
						if(ctrl.GetType() == typeof(Label) && ctrl.Name.ToUpper().Remove(0, 5) == noEmptyList[i])
						{
							this.listControl.Controls.SetChildIndex(ctrl, i);
							break;
						}
					}
				}
				for(int r=0; r<this.listTable.DefaultView.Count; r++)
				{
					DataRow row = this.listTable.DefaultView[r].Row;

					//检查非空字段
					for(int i=0; i<noEmptyList.Length; i++)
					{
						// G_ENG_NAME stays in the list for label ordering but is never reported as
						// empty.
						if(noEmptyList[i] == null)
							continue;
						//保税维修副生产品制单内部序号不为必填字段，后面会在原始事务账册用料表序号标准化中自动添加
						if(noEmptyList[i] == "G_ENG_NAME")  continue;

						string tmp = row[noEmptyList[i]].ToString();
						//清单商品项不能为空
						if(tmp == null || tmp == string.Empty)
						{
							numErrs ++;
							if(numErrs <= maxErrCount)
							{
								LogicCheckResult += "商品列表第" + (r+1) + "项" 
									+ this.listControl.Controls[i].Text + "录入不能为空\n";
							}
							// Only the first empty field of a row is reported, and the count still
							// rises past maxErrCount.
							break;
						}
					}
					if(numErrs > maxErrCount)
					{
						break;
					}

					//检查料件数量是否超过结余数量
					double bjBillQty = 0;
					// An unparsable QTY counts as 0 and so never exceeds stock.
					try{bjBillQty = 	double.Parse(row["QTY"].ToString());}catch{}
				
					//取保税清单商品库存，申报数量不能超过库存数量
					string relatedListNo = row["RELATED_LIST_NO"].ToString();
					if(relatedListNo != string.Empty)
					{
						double stockAmount = 0;
						string relatedListGNo = row["EXTEND_NUMBER1"].ToString();
						stockAmount = GetCurrentStockAmount(relatedListNo, relatedListGNo); //已经总的使用量

						//根据表体序号获得数量信息
						DataView dvListTable = new DataView(this.listTable);
						// Selects rows of this bill on the same related item. An empty
						// EXTEND_NUMBER1 is matched with IS NULL, because "=" with no value would
						// break the filter.
						dvListTable.RowFilter = "RELATED_LIST_NO='"+CommonFunc.RepInvdChar(relatedListNo)+"' AND EXTEND_NUMBER1"+(relatedListGNo == string.Empty ? " IS NULL" : "="+relatedListGNo);
						for(int k=0; k<dvListTable.Count; k++)
						{
							//序号小于等于该行则退出循环，因为在做当前行时可能还需重算当前价格,当前行已经使用的量不用去掉
							if(r < int.Parse(dvListTable[k].Row["LIST_G_NO"].ToString()))
								break;

							//改成从已使用数量中减去当前行的数量
							try
							{
								stockAmount -=  double.Parse(dvListTable[k].Row["QTY"].ToString());
							}
							catch{}
						}

						if(bjBillQty > stockAmount)
						{
							numErrs ++;
							if(numErrs <= maxErrCount)
							{
								if(ieFlag == "E")
								{
									LogicCheckResult += "商品列表第" + (r+1) + "项商品的申报数量("
										+ bjBillQty + ") > " + "可出库数量(" + stockAmount+ ")\n";
								}
								else
								{
									LogicCheckResult += "商品列表第" + (r+1) + "项商品的申报数量("
										+ bjBillQty + ") > " + "可入库数量(" + stockAmount+ ")\n";
								}
							}
						}
					}

					//保税清单修改，如果修改内容属于出库手工账：BJORIBILL，I，1，则要检查借件数量
					if(ieFlag == "E" && IsModify2)
					{
						//BJQty可以等于0,但不能小于该行已申报出库的数量

						//取原始事务清单已归还数量
						double bjBillOrgQty = GetUsedAmount(list_no, (r+1).ToString());

						// The returned amount is looked up by r+1, so the row position is taken as
						// the item number.
						if(bjBillQty < bjBillOrgQty)
						{
							// This error is appended even after maxErrCount is passed.
							numErrs ++;
							LogicCheckResult += "商品列表第" + (r+1) + "项商品的申报数量("
								+ bjBillQty + ") < " + "已归还数量" + bjBillOrgQty + "\n";
						}
					}

					if(numErrs > maxErrCount)
					{
						LogicCheckResult += "商品列表有更多错误...";
						break;
					}

					//对商法和计量单位进行检查
					Hashtable args=new Hashtable();
					// An empty CODE_S is padded with "00" to form the CODE_TS parameter.
					if(row["CODE_S"].ToString()==string.Empty)
						args.Add("CODE_TS",row["CODE_T"].ToString()+"00") ;
					else
						args.Add("CODE_TS",row["CODE_T"].ToString()+row["CODE_S"].ToString()) ;

					DataTable dtGoodsUnit = DecBJClientProxy.GetParaDataTableBySQL("CHK_GOODS_UNIT", args);

					// Code and unit mismatches add text but do not raise numErrs, so they alone
					// never make the method return false.
					if(dtGoodsUnit == null || dtGoodsUnit.Rows.Count == 0)
					{
						//在参数库查不到商品可用
						LogicCheckResult += "商品列表第" + (r+1) + "项"
							+ "商品的商品编码在参数库中查询不到\n";
					}
					else
					{
						//法定计量单位					
						if( row["UNIT_1"].ToString()!= dtGoodsUnit.Rows[0]["UNIT_1"].ToString() ) 
						{
							LogicCheckResult += "商品列表第" + (r+1) + "项"
								+ "商品的法定计量单位与商品编号不一致，";
							//显示明细
							LogicCheckResult += "应为 " + dtGoodsUnit.Rows[0]["UNIT_1"].ToString() + "\n";
						}

						//法定第二单位，可能为空
						if(dtGoodsUnit.Rows[0]["UNIT_2"] == System.DBNull.Value)
						{
							// When the parameter table has no second unit, the row's UNIT_2 must
							// be DBNull or empty.
							if(row["UNIT_2"] != System.DBNull.Value && row["UNIT_2"].ToString() != string.Empty)
								LogicCheckResult += "商品列表第" + (r+1) + "项"
									+ "商品的第二计量单位与商品编号不一致，应为空\n";

						}
						else if(row["UNIT_2"].ToString()!= dtGoodsUnit.Rows[0]["UNIT_2"].ToString())
						{
							LogicCheckResult += "商品列表第" + (r+1) + "项"
								+ "商品的第二计量单位与商品编号不一致，";
							//显示明细
							LogicCheckResult += "应为 " + dtGoodsUnit.Rows[0]["UNIT_2"].ToString() + "\n";
						}
					}
				}
			}

			// Returns true only when no counted error occurred. LogicCheckResult may still hold
			// unit warnings.
			return numErrs == 0;
		}
		
		#region 打印
		/// <summary>
		/// EMS报关单输出清单
		/// </summary>
		public override void Print()
		{
			//1.保存当前清单，以他为数据源在UFO报表中设计格式
			string strListNo = GetLatestListNo();
			// Prints only when GetLatestListNo gives a non-empty number.
			if(strListNo != string.Empty && strListNo != null)
			{
				// Stores the latest number in list_no before printing, so later calls on this bill
				// use it.
				list_no = strListNo;            
				//2.生成报关单
				EMSDecIoWareHouseRpt emsDecIoWareHouseRpt = new EMSDecIoWareHouseRpt();
				emsDecIoWareHouseRpt.Print(strListNo);
			}
		}
     

		//报关清单删除商品项临时表
		public override void AddSubtractQtySQL(string ListTableName, string SumTableName, string strListNo, ref System.Collections.ArrayList SqlArray)
		{
			// The SumTableName argument is replaced. Export bills use cur_dec_bjbill_list and all
			// others use cur_dec_bjoribill_list, and the same choice repeats in the three
			// overrides below.
			if (IeFlag == "E")
				SumTableName = "cur_dec_bjbill_list";
			else
				SumTableName = "cur_dec_bjoribill_list";
			base.AddSubtractQtySQL(ListTableName,SumTableName,strListNo, ref SqlArray);
		}
		//报关清单更新商品项临时表
		public override void AddPlusQtySql(string SumTableName, DataRow row, ref System.Collections.ArrayList SqlArray)
		{
			// Same table choice as above, applied before the base builds its SQL for one row.
			if (IeFlag == "E")
				SumTableName = "cur_dec_bjbill_list";
			else
				SumTableName = "cur_dec_bjoribill_list";
			base.AddPlusQtySql(SumTableName, row, ref SqlArray);
		}
		//报关清单删除商品项临时表
		public override void AddSubtractQty(string ListTableName, string SumTableName, string strListNo)
		{
			// Same table choice, passed to the base form that takes no SqlArray.
			if (IeFlag == "E")
				SumTableName = "cur_dec_bjbill_list";
			else
				SumTableName = "cur_dec_bjoribill_list";
			base.AddSubtractQty(ListTableName, SumTableName, strListNo);
		}
		//报关清单更新商品项临时表
		public override void AddPlusQty(string SumTableName, DataRow row)
		{
			// Same table choice, passed to the base for a single row.
			if (IeFlag == "E")
				SumTableName = "cur_dec_bjbill_list";
			else
				SumTableName = "cur_dec_bjoribill_list";
			base.AddPlusQty(SumTableName, row);
		}

		//b)查看原始账册的状态,'待审批', '已审批', '已审批', 否则:提示“对应的原始账册已经过...，不许保存操作！”
		public bool CheckModOriBillSavedStatus()
		{
			// An empty or whitespace ListNo means a new bill, which is always allowed.
			if(ListNo == string.Empty || ListNo.Trim() == "") //新建
				return true;

			string sqlKey = "CHECK_MODORIBILL_SAVED_STATUS";
			string codeListName = "DecBJORIBillStatus";
			DataTable dtResult;

			Hashtable args = new Hashtable();
			args.Add("LIST_NO", ListNo);

			try
			{
				// Any row returned by CHECK_MODORIBILL_SAVED_STATUS blocks the operation. A query
				// error also returns false after showing the message.
				dtResult = DecBJClientProxy.GetDataTableBySQL(sqlKey, "", args);
			}
			catch(Exception eMsg)
			{
				MessageBox.Show(eMsg.Message, "提示", MessageBoxButtons.OK , MessageBoxIcon.Information);
				return false;
			}
			if(dtResult.Rows.Count > 0)
			{
				// The first column's status code is turned into display text through the
				// DecBJORIBillStatus code list.
				MessageBox.Show("当前清单所处状态为[" + Renlera.Common.Data.CodeListSet.CLS.Code2Value(codeListName, dtResult.Rows[0][0].ToString())
					+ "]，不许操作！", "提示", MessageBoxButtons.OK , MessageBoxIcon.Information);				
				return false;
			}
			else
				return true;
		}
		#endregion
	}
}
