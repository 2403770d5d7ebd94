/*
 * Adds the Beijing bonded warehouse specifics to the shared bill base class: table names,
 * related-data lookups, stock checks, submit validation, printing and a status check before
 * modifying a bill. Each server call goes through DecBJClientProxy. The code reads and writes the
 * base class's headRow, listTable, headControl and listControl. GetRelatedInfo fills EMS_LIST_NO
 * for list rows from their related import bills. LogicCheckForSubmit builds one message string
 * from header checks and per-row checks. For per-row checks it uses GetCurrentStockAmount,
 * GetRelatedRefData and a unit lookup for each commodity code.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Renlera.Common;
using Renlera.Common.Data;

namespace Renlera.DEC.UI{
	
	/// <summary>
	/// DecBJJGEmsBill 的摘要说明。北京保税仓特有的代码
	/// </summary>
	public class DecBJJGEmsBill : BscBill {
		//对应的服务器特定的表名
		private const string statusTableName = "DEC_BJBILL_STATUS"; 
		private const string headTableName	 = "DEC_BJBILL_HEAD";
		private const string listTableName	 = "DEC_BJBILL_LIST";
		private const string signTableName	 = "DEC_BJBILL_SIGN";
		private const string modSignTableName = "DEC_MOD_BJBILL_SIGN";

		/// <summary>
		/// Sets list type "E" for every bill built by either constructor, since the second one
		/// chains to this one.
		/// </summary>
		public DecBJJGEmsBill(string ieFlag, string copCode, string copName, string operatorCode):base(ieFlag, copCode, copName, operatorCode) {
			listType = "E";			
		}

		public DecBJJGEmsBill(string listNo, string ieFlag, string copCode, string copName, string operatorCode):this(ieFlag, copCode, copName, operatorCode){
			this.ListNo = listNo;
		}
		
		//重载TableType属性
		public override string TableType			{get{return DecBJClientProxy.TABLE_TYPE_BJ_BILL;}}

		//重载表名
		public override string StatusTableName		{ get{ return statusTableName; } }
		public override string HeadTableName		{ get{ return headTableName; } }
		public override string ListTableName		{ get{ return listTableName; } }
		public override string SignTableName		{ get{ return signTableName; } }
		public override string ModSignTableName		{ get{ return modSignTableName;}}

		/// <summary>
		/// 对相关表获取相关信息
		/// </summary>
		protected override void GetRelatedInfo(){
			try{		
				// The column is added when absent, so the assignment below never targets a missing
				// column.
				if(listTable.Columns.IndexOf("EMS_LIST_NO") == -1) listTable.Columns.Add("EMS_LIST_NO");
				if(listTable.Rows.Count>0){
					//由于这一个特有的功能（对进口清单的查询），所以直接写在这一部分，而不将它加到通用的接口
					string refTableName = "CUR_DEC_BJBILL_HEAD";
					
					// Holds one entry per list row, in row order, so the proxy result can be
					// matched back by index.
					string[] relatedListNos = new string[listTable.Rows.Count];
					int i=0;
					foreach(DataRow dr in listTable.Rows){
						string relatedListNo = dr["RELATED_LIST_NO"].ToString();
						relatedListNos[i++] = relatedListNo;
					}

					// The results are read back in row order, so emsListNos[i] must match the i-th
					// row. Any exception, including an emsListNos shorter than the number of rows,
					// is swallowed, and EMS_LIST_NO is left partly or fully unset.
					object[] emsListNos = DecBJClientProxy.GetRelatedInfo(relatedListNos, refTableName);
					i=0;
					foreach(DataRow dr in listTable.Rows){
						string emsListNo = (string)emsListNos[i++];
						// A null result leaves that row's EMS_LIST_NO unchanged.
						if(emsListNo != null) dr["EMS_LIST_NO"] = emsListNo;
					}
				}
			}catch(Exception){}
		}

		public override DataTable CallEmsByCOP_G_NO_Handler(string strEmsNo, string strCopGNo, 
			string strTradeCo, string inOutMode, 
			out string errMsg) {
			try{
				errMsg = string.Empty;
				DataTable dtRelatedInfo = new DataTable("RELATED_BILL");

                try {
                    // If the proxy call fails, the empty RELATED_BILL table is returned with
                    // errMsg set. Only a failure after this point returns null.
                    dtRelatedInfo = DecBJClientProxy.CallEmsByCOP_G_NO_Handler("JGBILL", strEmsNo, strCopGNo,
                        strTradeCo, inOutMode, this.list_no, this.IeFlag);
                }
                catch (Exception err) {
					errMsg = err.Message;
					return dtRelatedInfo;
				}
				if(dtRelatedInfo.Rows.Count > 0) {
					DataView dv;
					double totalQty;
					foreach(DataRow dr in dtRelatedInfo.Rows) {
						// For each returned stock row, finds this bill's rows with the same
						// COP_G_NO whose RELATED_LIST_NO equals its LIST_NO and whose
						// EXTEND_NUMBER1 equals its LIST_G_NO. Their QTY is subtracted, because
						// those quantities are already claimed.
						dv = new DataView(listTable);
						dv.RowFilter = "COP_G_NO='" + CommonFunc.RepInvdChar(dr["COP_G_NO"].ToString()) 
							+ "' AND RELATED_LIST_NO='" + CommonFunc.RepInvdChar(dr["LIST_NO"].ToString()) 
							+ "' AND EXTEND_NUMBER1=" + dr["LIST_G_NO"].ToString();
						totalQty = 0;
						// An unparsable STOCK_AMOUNT counts as 0, so that row ends up deleted. An
						// unparsable QTY is not subtracted.
						try{ totalQty = double.Parse(dr["STOCK_AMOUNT"].ToString()); }catch{}
						foreach(DataRowView drv in dv) {
							try{ totalQty -= double.Parse(drv["QTY"].ToString()); }catch{}
						}
						// Example: stock 100 with claimed rows of 30 and 50 leaves 20, which is
						// stored back. Claims of 30 and 80 give -10, and the row is deleted.
						if(totalQty > 0) dr["STOCK_AMOUNT"] = totalQty;
						else dr.Delete();
                    }
					// Commits the deletions so that Rows.Count below counts only rows with
					// remaining stock.
					dtRelatedInfo.AcceptChanges();
					if(dtRelatedInfo.Rows.Count == 0) errMsg = "该项商品可出库数量为零（其他未审核通过的清单占用）";
				}
				return dtRelatedInfo;
			}catch(Exception ex){
				errMsg = ex.Message;
				return null;
			}
		}

		/**
		 * 从序列获取清单编号
		 **/
		public override string GetListNoFromSequence(){
			string ret = string.Empty;
			try{
				// Returns an empty string when the sequence query throws.
				ret = DecBJClientProxy.GetValueBySQL("GET_BILL_SEQ", string.Empty, new Hashtable());
			}catch(Exception){
			}
			return ret;
		}
		
		//提交申报前的数据合法性检查
		protected override bool LogicCheckForSubmit(out string LogicCheckResult, int maxErrCount) {
			LogicCheckResult = string.Empty;

			string tempStr;

			//检查表头编号不可为空部分
			string[] noNullHeadName = {"MASTER_CUSTOMS", "EMS_NO", "I_E_MARK",
										  "TRADE_CO", "TRADE_NAME", "AGENT_CODE", "AGENT_NAME",
										  "OWNER_CODE", "OWNER_NAME", "WAREHOUSE_INOUT_MODE", "TRAF_MODE",
										  "TRADE_MODE", "TRANS_MODE"};
			
			foreach(Control ctrl in headControl.Controls) {
				if(ctrl.GetType() == typeof(Label)) {
					for(int i=0; i<noNullHeadName.Length; i++) {
						// A label matches a header column when its upper-cased name, minus its
						// first five characters, equals the column name.
						if(ctrl.Name.ToUpper().Remove(0,5) == noNullHeadName[i])
						{	
							tempStr = this.headRow[noNullHeadName[i]].ToString();
					
							if(tempStr == null || tempStr == string.Empty)
								LogicCheckResult += "表头" + ctrl.Text + "不能为空\n";
							break;
						}
					}
				}
			}
			
            try {
                // An empty EMS_NO makes Substring throw, and the catch skips the prefix message.
                // The empty-field check above has already reported it.
                string emsPF = headRow["EMS_NO"].ToString().Substring(0, 1);
                if (emsPF != "K" && emsPF != "J")
                    LogicCheckResult += "北京保税仓表头帐册编号：必须以“K”或“J”开头\n";
            } catch { }

			if(headRow["TRADE_CO"].ToString().Length != 10) LogicCheckResult += "经营单位代码必须为10位\n";
			if(headRow["AGENT_CODE"].ToString().Length != 10) LogicCheckResult += "申报单位代码必须为10位\n";
			
			string gMark = headRow["G_MARK"].ToString();
			if(gMark != "3" && gMark != "4" ) LogicCheckResult += "料件/成品标志必须为“3”或“4”\n";
			
			
			//检查列表录入不可为空项
			string[] noNullListName;

			// Only account books starting with "K0100" may leave EM_G_NO empty.
			if(!headRow["EMS_NO"].ToString().StartsWith("K0100", StringComparison.Ordinal)){
				noNullListName = new string[]{"COP_G_NO", "CODE_T", "G_NAME", "G_ENG_NAME", "UNIT", "UNIT_1", 
							  "QTY", "COUNTRY_CODE", "DEC_TOTAL",
							  "DEC_PRICE", "CURR", "DUTY_MODE", "USE_TYPE","NOTE_1","EM_G_NO"};
			}else{
				noNullListName = new string[]{"COP_G_NO", "CODE_T", "G_NAME", "G_ENG_NAME", "UNIT", "UNIT_1", "QTY", "COUNTRY_CODE", "DEC_TOTAL",
											  "DEC_PRICE", "CURR", "DUTY_MODE", "USE_TYPE","NOTE_1"};
			}

//检查当前的清单中商品编码和备案中的是否有不匹配的情况，不匹配的地方要提示给操作员
		   if(this.listTable.DefaultView.Count <= 0 )
		   {  
			   LogicCheckResult += "商品列表录入不能为空\n";
		   }
		   else { 

			for (int k = 0; k < noNullListName.Length; k++){
				// Moves the label for noNullListName[k] to child index k. Listing Controls[j].Text
				// further down then names the right field for column j. The search starts at k
				// because positions before k already hold the earlier labels.
				for (int j = k; j < this.listControl.Controls.Count; j++){
					Control ctrl = this.listControl.Controls[j];
					if(ctrl.GetType()==typeof(Label) && ctrl.Name.ToUpper().Remove(0,5) == noNullListName[k]) {
						this.listControl.Controls.SetChildIndex(ctrl,k);
						break;
					}
				}
			}
			//通过COP_G_NO取出商品的记录，包括主页取出的和代码表里面取出的改项记录 
			DataTable dt = this.GetRelatedRefData();				    

			//进入当前清单对每一行读取后和备案库表进行比较 
			for(int i=0; i<this.listTable.DefaultView.Count; i++){
				DataRow curRow = this.listTable.DefaultView[i].Row; 

				for(int j = 0; j < noNullListName.Length; j++) {
					// G_ENG_NAME is never checked for emptiness, but it stays in the array to keep
					// the label indexes aligned.
					if(noNullListName[j] == "G_ENG_NAME") continue;
						tempStr = curRow[noNullListName[j]].ToString();
						if(tempStr == null || tempStr == string.Empty)
							LogicCheckResult += 
								"商品列表第" + (i+1) + "项" 
								+ this.listControl.Controls[j].Text + "录入不能为空\n";
				}

				string gProcess=curRow["NOTE_1"].ToString() ;
				// NOTE_1 must be empty, "0" or "1". "0" checks the quantity against the related
				// import bill's stock. "1" or empty compares the row with the recorded goods data
				// from GetRelatedRefData.
				if(gProcess != string.Empty && gProcess != "0" && gProcess != "1")
					LogicCheckResult += "商品列表第" + (i+1) + "项加工标志录入有误\n";
				else{
					if(gProcess == "0"){
						//取相关清单头编号
						string relatedListNo=curRow["RELATED_LIST_NO"].ToString() ;
						if(relatedListNo == string.Empty)
							LogicCheckResult += 
								"商品列表第" + (i+1) + "项进口清单编号录入不能为空\n";
						else{
							double stockAmount = 0;
							double qty = 0;

							string relatedListGNo = curRow["EXTEND_NUMBER1"].ToString() ;
							//取对应的总数量
							stockAmount = GetCurrentStockAmount(relatedListNo, relatedListGNo) ;

							//获取所有的此项总数量
							DataView relatedDataView = new DataView(this.listTable);
							// Selects every row of this bill drawn from the same related bill and
							// item. The filter uses IS NULL when the item number is empty.
							relatedDataView.RowFilter = "RELATED_LIST_NO='" + CommonFunc.RepInvdChar(relatedListNo) + "' AND EXTEND_NUMBER1" + (relatedListGNo == string.Empty ? " IS NULL" : "=" + relatedListGNo) ;

							for(int k=0; k< relatedDataView.Count; k++) {							
								// Rows are subtracted in view order until one has a LIST_G_NO
								// greater than i. Example: with i = 2 and LIST_G_NO values 1, 2,
								// 3, only the first two QTY values reduce stockAmount.
								if(i < int.Parse(relatedDataView[k].Row["LIST_G_NO"].ToString())) {
									break;
								}
								try{
									stockAmount -= double.Parse(relatedDataView[k].Row["QTY"].ToString());
								} catch{}
							}

							try{							
								// An unparsable QTY skips the comparison. Because
								// GetCurrentStockAmount returns 0 when it fails, any positive QTY
								// is then reported.
								qty  =  double.Parse(curRow["QTY"].ToString()) ;
								if(qty > stockAmount) 
									LogicCheckResult += 
										"商品列表第" + (i+1) + "项商品的申报数量大于可出库数量\n";
							} catch{}
						}
					}else if(dt != null && dt.DefaultView.Count >0) {
						string  copGNo = curRow["COP_G_NO"].ToString();
						DataRow[] foundRows;
						string strCodeTS;
						string strCODE_T;
						string strCODE_S;

						foundRows = dt.Select("COP_G_NO = '" + CommonFunc.RepInvdChar(copGNo) + "'");
						if(foundRows.Length>0) {
							strCodeTS = foundRows[0]["CODE_T_S"].ToString().Trim();
							strCODE_T = string.Empty;
							strCODE_S = string.Empty;
							try{
								// The recorded code is split into an 8-character CODE_T and a
								// 2-character CODE_S. Example: a 10-character value gives both
								// parts. A 9-character value sets CODE_T but makes the second
								// Substring throw, leaving CODE_S empty. An empty part disables
								// its comparison.
								strCODE_T = strCodeTS.Substring(0,8);
								strCODE_S = strCodeTS.Substring(8,2);
							}catch{}
							
							//code_t商品编码
							if(strCODE_T!=string.Empty && strCODE_T!=curRow["CODE_T"].ToString()){
								LogicCheckResult += 
									"商品列表第" + (i+1) + "项商品的商品编号与备案数据不一致\n";
							}
							if(strCODE_S!=string.Empty && strCODE_S!=curRow["CODE_S"].ToString()){
								LogicCheckResult += 
									"商品列表第" + (i+1) + "项商品的附加编号与备案数据不一致\n";
							}
						
							//比较g_name， 注意数据库的null值在打DataRow取出的会变成DBNull.Value，而不是Null，所以会特别比较
							if(foundRows[0]["G_NAME"] != DBNull.Value && !(foundRows[0]["G_NAME"].Equals(curRow["G_NAME"]))){
								LogicCheckResult += 
									"商品列表第" + (i+1) + "项商品的商品中文名称与备案数据不一致\n";
							}
							
							if(foundRows[0]["G_ENG_NAME"] != DBNull.Value && !(foundRows[0]["G_ENG_NAME"].Equals(curRow["G_ENG_NAME"]))){
								LogicCheckResult += 
									"商品列表第" + (i+1) + "项商品的商品英文名称与备案数据不一致\n";
							}
							
							if(foundRows[0]["G_MODEL"] != DBNull.Value && !( foundRows[0]["G_MODEL"].Equals(curRow["G_MODEL"]))){
								LogicCheckResult += 
									"商品列表第" + (i+1) + "项商品的规格型号与备案数据不一致\n";
							}
							
							if(foundRows[0]["UNIT"] != DBNull.Value && !(foundRows[0]["UNIT"].Equals(curRow["UNIT"]))){
								LogicCheckResult += 
									"商品列表第" + (i+1) + "项商品的计量单位与备案数据不一致\n";
							}
							
							if(foundRows[0]["UNIT_1"] != DBNull.Value && !(foundRows[0]["UNIT_1"].Equals(curRow["UNIT_1"]))){				
								LogicCheckResult += 
									"商品列表第" + (i+1) + "项商品的法定单位与备案数据不一致\n";
							}
							
							if(foundRows[0]["UNIT_2"] != DBNull.Value && !(foundRows[0]["UNIT_2"].Equals(curRow["UNIT_2"]))){			
								LogicCheckResult += 
									"商品列表第" + (i+1) + "项商品的第二单位与备案数据不一致\n";
							}
						}
					}
				}
				

				//确保了备案与输入一致的情况下，还要保证法定计量单位与第二计量单位的一致性


				Hashtable htArgument = new Hashtable();

                // The lookup key is CODE_T followed by CODE_S, or by "00" when CODE_S is empty.
                // Example: CODE_T "12345678" with no CODE_S queries "1234567800".
                if (curRow["CODE_S"].ToString() == string.Empty)
                    htArgument.Add("CODE_TS", curRow["CODE_T"].ToString() + "00");
                else
                    htArgument.Add("CODE_TS", curRow["CODE_T"].ToString() + curRow["CODE_S"].ToString());
				
				// This runs for every row, whatever the NOTE_1 branch reported. An exception from
				// this call is not caught in this method.
				DataTable tabGoodsUnitCheck = DecBJClientProxy.GetParaDataTableBySQL("CHK_GOODS_UNIT",htArgument);

				
				
				//单条记录的数据合法性检查
				if(tabGoodsUnitCheck == null || tabGoodsUnitCheck.Rows.Count == 0) {
					LogicCheckResult += "商品列表第" + (i+1) + "项商品的商品编码在参数库中查询不到\n";
				}
				else
				{					
					if(curRow["UNIT_1"].ToString() != tabGoodsUnitCheck.Rows[0]["UNIT_1"].ToString()) {
							LogicCheckResult += "商品列表第" + (i+1) + "项商品的法定计量单位与商品编号不一致，";
							LogicCheckResult += "应为 "+tabGoodsUnitCheck.Rows[0]["UNIT_1"].ToString()+"\n";
					}
					// When the reference has no second unit, the row's UNIT_2 must be DBNull or
					// empty. Otherwise it must equal the reference text exactly.
					if(tabGoodsUnitCheck.Rows[0]["UNIT_2"] == DBNull.Value) {
						if(curRow["UNIT_2"] != DBNull.Value && curRow["UNIT_2"].ToString() != string.Empty) {
							LogicCheckResult += "商品列表第" + (i+1) + "项商品的第二计量单位与商品编号不一致，应为空\n";
						}
					}
					else if(curRow["UNIT_2"].ToString() != tabGoodsUnitCheck.Rows[0]["UNIT_2"].ToString()) {
						LogicCheckResult += "商品列表第" + (i+1) + "项商品的第二计量单位与商品编号不一致，";
						LogicCheckResult += "应为 "+tabGoodsUnitCheck.Rows[0]["UNIT_2"].ToString()+"\n";
					}
				}
			
			}
			}
			// Succeeds only when no check appended a message.
			return LogicCheckResult == string.Empty;
		}

		/// <summary>
		/// 得到当前料件/成品报关清单的可用数量
		/// </summary>
		/// <param name="relatedListNo"></param>
		/// <param name="relatedListGNo"></param>
		/// <returns></returns>
		protected override double GetCurrentStockAmount(string relatedListNo, string relatedListGNo) {
			try {
                // Any proxy failure returns 0 available stock.
                return DecBJClientProxy.GetCurrentStockAmount("JGBILL", relatedListNo, relatedListGNo, list_no, ieFlag, isModify2, inoutMode);
			} catch(Exception) {
				return 0;
			}
		}
		
		/// <summary>
		/// 获取与表头解耦的关联数据
		/// </summary>
		/// <returns></returns>
		public DataTable GetRelatedRefData() {
			try{
				//获取备案商品对应表
				DataTable dt = null;
				
				string emsTradeCode = headRow["TRADE_CO"].ToString();
				
				// Without a valid account book this returns null. The recorded-data comparison in
				// LogicCheckForSubmit is then skipped.
				if(EmsNoValid) {
                    Hashtable htArgument = new Hashtable();
 					htArgument.Add("TRADE_CODE",emsTradeCode);
    				htArgument.Add("COP_EMS_NO", copEmsNo);
					dt = DecBJClientProxy.GetRefDataTable("GET_ALL_EMS_ORG_IMG",htArgument );
					dt.TableName = "CUR_EMS3_ORG_IMG_OR_CUR_EMS3_ORG_EXG";
					if (dt== null) throw new Renlera.EMSWB.Comm.EmswbClientException("返回数据表为空");
				}

				return dt;
			}catch(Exception){
				return null;
			}
		}
		



		//打印单证		
		public override void Print(){
			// Nothing is printed unless a latest list number exists. list_no is updated before the
			// report prints.
			string listNo = this.GetLatestListNo();
			
			if(listNo != string.Empty && listNo != null) {
				this.list_no = listNo;
				DecJGEmsRpt rpt = new DecJGEmsRpt();
				rpt.Print(listNo);
			}
		}

		public bool CheckModBillSavedStatus() {
			// A bill with no number has nothing saved to check, so it may be operated on.
			if(ListNo == string.Empty || ListNo.Trim() == "") return true;


			string sqlKey = "CHECK_MODBILL_SAVED_STATUS";
            string codeListName = "DecBJBillStatus";
            DataTable  tblQueryResult;

			Hashtable htArgument = new Hashtable();
			htArgument.Add("LIST_NO", this.ListNo);
			
			try{
               // A query failure shows the error and blocks the operation by returning false.
               tblQueryResult = DecBJClientProxy.GetDataTableBySQL(sqlKey, "", htArgument);
			}catch(Exception e){
				MessageBox.Show(e.Message, "提示",MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}


			// Any returned row blocks the operation. The first column's status code is shown as
			// display text from the DecBJBillStatus code list.
			if(tblQueryResult.Rows.Count>0) {
				MessageBox.Show("当前清单所处状态为[" 
					+ CodeListSet.CLS.Code2Value(codeListName, tblQueryResult.Rows[0][0].ToString())
					+ "]，不许操作！", "提示",MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

	}
}
