/*
 * Holds one bill as a DataSet of HEAD, LIST, STATUS and SIGN tables and moves it between the form
 * and the server through DecBJClientProxy. Setting ListNo clears the tables and then either seeds
 * blank STATUS and HEAD rows or loads a stored bill. Reassigning DataSource binds headRow,
 * statusRow and listTable and copies key fields into the instance. Save then stamps derived values
 * into LIST, HEAD and STATUS in that order, signs unless the operation is "S", and hands insert
 * statements plus running-quantity updates to the proxy in one call. Derived classes supply table
 * names, the list number sequence, checks and related data through virtual members.
 */
using System;
using System.Collections;
using System.Windows.Forms;
                
using System.Drawing.Printing;
using System.Data;

using System.Globalization;

namespace Renlera.DEC.UI
{
    /// <summary>
    /// The virtual table-name properties return empty strings here, and every query and generated
    /// statement uses them, so persistence needs an override that returns real server table names.
    /// </summary>
    public class BscBill
    {
        #region Members
        
        /// <summary>
        /// Empty string marks a bill not yet saved and makes Save draw a number from
        /// GetListNoFromSequence; the ListNo setter sets it to null when a lookup fails.
        /// </summary>
        protected string list_no = null;
        protected string tempSeqNo = null;
        protected string ems_no = null;
        /// <summary>
        /// Filled by the EmsNo setter from DecBJInfoCache; it keeps its previous value when that
        /// lookup throws. GetEmsGoodsRef queries with it.
        /// </summary>
        protected string copEmsNo = null;
        /// <summary>
        /// Never assigned in this class; FormBillHead, FormBillStatus and CheckBillSavedStatus
        /// branch on it being "A", "C" or "E".
        /// </summary>
        protected string listType  = null;
        protected string status    = null;
        protected string ieFlag    = null;
        /// <summary>
        /// Copied from HEAD WAREHOUSE_INOUT_MODE; for list type "A" it decides the first character
        /// of EXTEND_FIELD1.
        /// </summary>
        protected string inoutMode = null;
        
        /// <summary>
        /// Holds tables named HEAD, LIST, STATUS and SIGN; every row lookup in this class goes by
        /// those names.
        /// </summary>
        protected DataSet dataSetMain;
        
        /// <summary>
        /// Set only by the first constructor; with the DataSet constructor they stay null and are
        /// written as such on save.
        /// </summary>
        protected string Cop_Code    ;
        protected string Cop_Name    ;
        protected string Operator_Code ;
        /// <summary>
        /// Copied from HEAD MASTER_CUSTOMS by FormValues and written back to HEAD and STATUS on
        /// save.
        /// </summary>
        public string Custom_Master;

        public BscHead headControl = null;
        public BscList listControl = null;
        
        /// <summary>
        /// Bound by FormValues to the first row of each table's default view; they change only when
        /// FormValues runs again, so a new DataSet must go through DataSource.
        /// </summary>
        protected DataRow statusRow = null;
        protected DataRow headRow   = null;
        protected DataTable listTable = null;
        
        /// <summary>
        /// True when HEAD MODIFY_MARK is "1" or "2"; FormBillHead writes it back per list type.
        /// </summary>
        protected bool isModify2 = false;
        
        protected bool listNoValid = false;
        /// <summary>
        /// Set by the EmsNo setter; GetEmsGoodsRef refuses lookups while it is false.
        /// </summary>
        protected bool emsNoValid  = false;

        protected bool listNoChanged = false;

        protected string[] noEmptyHead = null;
        protected string[] noEmptyList = null;

        #endregion

        #region Constructors
        /// <summary>
        /// Creates a DataSet with zh-CN locale and constraint checking off and adds the four table
        /// schemas. The company and operator values are used later for HEAD input fields, STATUS
        /// COP_CODE and TYPIST_NO, and the signed text. No rows exist yet, so ListNo must be set
        /// before headRow is read or Save is called.
        /// </summary>
        public BscBill(string ieFlag, string copCode, string copName, string operatorCode)
        {
            dataSetMain = new System.Data.DataSet();
            dataSetMain.DataSetName = "dataSetMain";
            dataSetMain.EnforceConstraints = false;
            dataSetMain.Locale = new System.Globalization.CultureInfo("zh-CN");
            this.InitDataSet();                                                                                                    
            this.ieFlag      = ieFlag     ;
            this.Cop_Code    = copCode    ;
            this.Cop_Name    = copName    ;
            this.Operator_Code = operatorCode;
        }

        /// <summary>
        /// Wraps an existing DataSet without adding tables or binding rows; headRow, statusRow and
        /// listTable stay null until DataSource is assigned.
        /// </summary>
        public BscBill( System.Data.DataSet dataSet)
        {
            dataSetMain = dataSet;
        }
        public BscBill(string listNo, string listType){}
        #endregion

        #region Properties

        public string IeFlag
        {
            get{return ieFlag;}
            set{ieFlag = value;}
        }
        
        public string ListType
        {
            get{ return listType;}
        }

        /// <summary>
        /// Passed to DecBJClientProxy.UpdateDataSet when a stored bill is loaded; empty here.
        /// </summary>
        public virtual string TableType
        {
            get{return string.Empty;}
        }
        public virtual string StatusTableName
        {
            get{return string.Empty;}
        }
        
        public virtual string HeadTableName
        {
            get{return string.Empty;}
        }
        
        public virtual string ListTableName
        {
            get{return string.Empty;}
        }
        
        public virtual string SignTableName
        {
            get{return string.Empty;}
        }

        public virtual string ModSignTableName
        {
            get{return string.Empty;}
        }

        public string ListNo
        {
            get{return list_no;}
            // Clears all four tables, then null or empty starts a new bill through NewEntry and
            // any other value loads that bill through QueryEntry. On a failed load list_no goes
            // back to null and the exception is thrown before DataSource is reassigned, so the
            // bound rows are not refreshed. On success FormValues overwrites list_no with STATUS
            // LIST_NO from the bound row.
            set
            {
                this.ClearDataSet();

                if (value == null || value == String.Empty)
                    this.NewEntry();
                else
                {
                    list_no = value;
                    bool queryResult = this.QueryEntry();
                    if (!queryResult)
                    {
                        list_no = null;
                        throw new Exception("索引错误，无法查找所需数据");
                    }
                } 
                
                // Reassigning the same DataSet is what runs FormValues and rebinds the rows
                // created or loaded above.
                this.DataSource = dataSetMain;
            }
        }

        public string TempSeqNo
        {
            get{return tempSeqNo;}
        }

        public string EmsNo
        {
            get
            {
                return ems_no ;
            }
            // Storing the number also looks up copEmsNo; any exception from the lookup marks the
            // number invalid.
            set
            {
                ems_no = value ;
                try
                {
                    copEmsNo = (string)DecBJInfoCache.GetCOP_EMS_NO(ems_no);
                    emsNoValid = true;
                }
                catch
                {
                    emsNoValid = false;
                }
            }
        }

        public bool EmsNoValid
        {
            get{return emsNoValid;}
        }

        public string CopEmsNo
        {
            get{return copEmsNo;}
        }
        public string InoutMode
        {
            get{return inoutMode;}
            set{inoutMode = value;}
        }
        
        public bool IsModify2
        {
            get{return isModify2;}
            set{isModify2 = value;}
        }

        public bool ListNoValid
        {
            get{return listNoValid;}
        }

        public bool ListNoChanged
        {
            get{return listNoChanged;}
        }

        public DataSet DataSource
        {
            get{return dataSetMain;}
            // Assigning runs FormValues, which indexes [0] into the STATUS and HEAD views, so the
            // DataSet needs at least one row in each.
            set
            {
                dataSetMain = value;
                this.FormValues();
            }
        }

        public DataRow HeadRow
        {
            get{return headRow;}
        }
        
        public DataTable ListTable
        {
            get{return listTable;}
        }

        public string Status
        {
            get{return status;}
            set{status = value;}
        }

        #endregion

        #region DataSet management

        /// <summary>
        /// Adds the HEAD, LIST, STATUS and SIGN table schemas to dataSetMain.
        /// </summary>
        protected void InitDataSet()
        {
            DataTable headTable, listTable, statusTable, signTable;
            
            // Each schema is renamed to the short member name the rest of the class indexes by;
            // the server table names come from the virtual *TableName properties instead.
            headTable = DecDataTable.GetDEC_BJORIBILL_HEADSchema();
            headTable.TableName = "HEAD";
            dataSetMain.Tables.Add(headTable);

            listTable = DecDataTable.GetDEC_BJORIBILL_LISTSchema();
            listTable.TableName = "LIST";
            dataSetMain.Tables.Add(listTable);

            statusTable = DecDataTable.GetDEC_BJORIBILL_STATUSSchema();
            statusTable.TableName = "STATUS";
            dataSetMain.Tables.Add(statusTable);

            signTable = DecDataTable.GetDEC_BJORIBILL_SIGNSchema();
            signTable.TableName = "SIGN";
            dataSetMain.Tables.Add(signTable);
        }

        /// <summary>
        /// Clear dataSet.
        /// </summary>
        protected void ClearDataSet()
        {
            // Removes rows only; the schemas stay so NewEntry and QueryEntry can refill the same
            // tables.
            foreach (DataTable theTable in dataSetMain.Tables)
                theTable.Clear();
        }
        
        /// <summary>
        /// Binds the first visible STATUS and HEAD rows and the LIST table, calls GetRelatedInfo,
        /// then copies fields out. EmsNo and Status are set through their properties, so the EmsNo
        /// lookup runs here. A DBNull column becomes an empty string through ToString, so a new
        /// bill gets list_no "" and Save will draw a number.
        /// </summary>
        protected virtual void FormValues()
        {
            statusRow=this.dataSetMain.Tables["STATUS"].DefaultView[0].Row;
            headRow  =this.dataSetMain.Tables["HEAD"].DefaultView[0].Row;
            listTable=this.dataSetMain.Tables["LIST"];

            // Runs after the rows are bound and before fields are read, so an override can already
            // use headRow and listTable.
            this.GetRelatedInfo();

            list_no     =statusRow["LIST_NO"].ToString();
            tempSeqNo   =statusRow["TEMP_SEQ_NO"].ToString();
            Status      =statusRow["STATUS"].ToString();
            EmsNo       =headRow["EMS_NO"].ToString();
            Custom_Master=headRow["MASTER_CUSTOMS"].ToString();
            inoutMode     =headRow["WAREHOUSE_INOUT_MODE"].ToString();
            isModify2   =headRow["MODIFY_MARK"].ToString() == "1" || headRow["MODIFY_MARK"].ToString()=="2";
        }

        protected virtual void GetRelatedInfo(){}

        /// <summary>
        /// Seeds a new bill with one STATUS row and one HEAD row, both with LIST_NO empty, and HEAD
        /// input date, company code and company name filled. LIST starts empty and SIGN is filled
        /// only at save time.
        /// </summary>
        protected virtual void NewEntry()
        {
            list_no = String.Empty;
                        
            DataRow statusRowNew = this.dataSetMain.Tables["STATUS"].NewRow();
            this.dataSetMain.Tables["STATUS"].Rows.Add(statusRowNew);
            statusRowNew["LIST_NO"] = list_no;

            DataRow headRowNew=this.dataSetMain.Tables["HEAD"].NewRow();
            this.dataSetMain.Tables["HEAD"].Rows.Add(headRowNew);
            headRowNew["LIST_NO"]=list_no;
            headRowNew["INPUT_DATE"]=System.DateTime.Now;
            headRowNew["INPUTE_CODE"]=Cop_Code;
            headRowNew["INPUT_NAME"]=Cop_Name;
        }

        /// <summary>
        /// Asks the server for the current list number matching list_no, then fills dataSetMain for
        /// it. Returns false when that number is null or empty, when UpdateDataSet returns any
        /// non-empty message, or when no HEAD row came back.
        /// </summary>
        private bool QueryEntry()
        {
            string list_noLatest = this.GetLatestListNo();

            if (list_noLatest == null || list_noLatest == String.Empty) return false;

            // dataSetMain goes by ref, so the proxy can replace the DataSet instance; FormValues
            // later binds whichever instance is there.
            string queryResult = DecBJClientProxy.UpdateDataSet(ref dataSetMain, list_noLatest, this.TableType);
			
			if(queryResult != null && !queryResult.Equals(string.Empty))
				return false;

            // An empty HEAD counts as not found even when the proxy reported no error.
            if (dataSetMain.Tables["HEAD"].Rows.Count == 0)
                return false; 

            return true;
        }

        /// <summary>
        /// Runs the named query GET_LIST_NO on StatusTableName with LIST_NO = list_no; any
        /// exception becomes null, which callers treat like "no stored bill".
        /// </summary>
        public string GetLatestListNo()
        {
            Hashtable htSqlParam = new Hashtable();
            htSqlParam.Add("LIST_NO", list_no);
            try
            {
                return DecBJClientProxy.GetValueBySQL("GET_LIST_NO", this.StatusTableName, htSqlParam);
            }
            catch 
            {
                return null;
            }
        }
        
        /// <summary>
        /// Turns the loaded bill into a copy: blanks numbers, dates and marks tied to the saved
        /// bill, clears LIST_NO on every line, empties SIGN and replaces STATUS with one empty row,
        /// then rebinds through FormValues. The new STATUS row has no LIST_NO, so list_no becomes
        /// "" and the next Save draws a new number; its empty MOD_NUM also makes FormBillStatus
        /// start at 0. headRow and listTable must already be bound.
        /// </summary>
        public void ClearDataForCopy()
        {
            headRow ["LIST_NO"]=System.DBNull.Value;  
            headRow ["EMS_LIST_NO"]=System.DBNull.Value;  
            // INPUT_DATE is reset to the current time rather than blanked.
            headRow ["INPUT_DATE"]=DateTime.Now;  
            headRow ["LIST_DECLARE_DATE"]=System.DBNull.Value;  
            headRow ["ENT_NO"]=System.DBNull.Value;  
            headRow ["ENT_DECLARE_DATE"]=System.DBNull.Value;  
            headRow ["INOUT_WAREHOUSE_DATETIME"]=System.DBNull.Value;  
            headRow ["PROCESS_MARK"]=System.DBNull.Value;  
            headRow ["MODIFY_MARK"]=System.DBNull.Value;  

            for (int i=0; i<listTable.DefaultView.Count; i++)
            {
                listTable.DefaultView[i].Row["LIST_NO"] = System.DBNull.Value;
            }

            dataSetMain.Tables["SIGN"].Clear();
            dataSetMain.Tables["STATUS"].Clear();
            statusRow = dataSetMain.Tables["STATUS"].NewRow();
            dataSetMain.Tables["STATUS"].Rows.Add(statusRow);

            this.FormValues();
        }
        #endregion
        
        #region Form and save entry

        /// <summary>
        /// LIST is stamped before HEAD because HEAD ITEMS_NO counts list rows, and HEAD before
        /// STATUS because STATUS copies HEAD values such as INPUT_DATE that FormBillHead may have
        /// just filled. The signature comes after all three so it covers the final values. On
        /// success changes are accepted and list_no is re-read from STATUS, which WriteBscBill may
        /// have set to the server's latest number.
        /// </summary>
        public bool Save(string operation, string status, out string errMsg)
        {
            errMsg = string.Empty;
            // Only an empty string draws a new number; a null list_no skips this step.
            if (list_no == string.Empty)
            {
                list_no = this.GetListNoFromSequence();
                if (list_no == String.Empty)
                {
                    errMsg = "没有清单编号，无法保存";
                    return false;
                }
            }
            
            this.FormBillList();
            this.FormBillHead();
            this.FormBillStatus(operation, status);
            // Any operation other than "S" runs LogicCheckForSubmit with a limit of 8 errors and
            // then builds the SIGN row.
            if (operation != "S")
            {
                if (!this.LogicCheckForSubmit(out errMsg,8)) return false;
                if (!this.FormBillSign(operation))
                {
                    errMsg = "处理签名失败";
                    return false;
                }
            }

            errMsg = this.WriteBscBill(operation);
            if (errMsg != String.Empty)
                return false;

            // Reached only when the write returned no error message, so a failed save keeps the
            // rows' change states.
            dataSetMain.AcceptChanges();

            this.list_no = statusRow["LIST_NO"].ToString();
            this.Status = status;
            
            return true;
        }

        /// <summary>
        /// Returns empty here, which makes Save fail for any bill whose list_no is still empty;
        /// override it to supply a number.
        /// </summary>
        public virtual string GetListNoFromSequence()
        {
            return string.Empty;
        }

        /// <summary>
        /// Values written here become part of the signed text, since MakeSign reads headRow after
        /// this runs.
        /// </summary>
        private void FormBillHead()
        {
            if(headRow["EMS_LIST_NO"].ToString().Trim() == string.Empty)
            headRow["EMS_LIST_NO"] = list_no;
            if(headRow["INPUT_DATE"].ToString().Trim() == string.Empty)
                headRow["INPUT_DATE"] = System.DateTime.Now;
            
            headRow["LIST_NO"] =list_no;
            headRow["LIST_TYPE"] = this.ListType;
            headRow["ITEMS_NO"] = listTable.DefaultView.Count;
            
            headRow["INPUT_ER"] = Operator_Code;
            headRow["MASTER_CUSTOMS"] = this.Custom_Master;
            headRow["DECLARE_MARK"] = "2";
            headRow["I_E_MARK"] = ieFlag;
            headRow["SEND_FLAG"] = "0";
            headRow["DEJOU_MARK"] = "1";
            headRow["G_MARK"] = "3";
            // For type "A" a set flag gives "1", for other types "2", and an unset flag gives "0";
            // FormValues reads "1" or "2" back as true.
            if (this.ListType=="A")
                headRow["MODIFY_MARK"] = isModify2?"1":"0" ; 
            else
                headRow["MODIFY_MARK"] = isModify2?"2":"0" ; 
			
            // Only the first character of EXTEND_FIELD1 is rewritten and the rest is kept. Type
            // "A" gives "0" when inoutMode is "202" or "212", else "1". Type "C" gives "1" only
            // when the old first character is '1'. Other types give "0". Example: type "A",
            // inoutMode "101", old value "0XY" becomes "1XY"; an empty old value becomes just the
            // new character.
            string extendField1 = headRow["EXTEND_FIELD1"].ToString();
            string strTmpWaringOrBonded=string.Empty;


            if (this.ListType == "A")
            {
				strTmpWaringOrBonded = inoutMode == "202" ||inoutMode=="212" ? "0" : "1";
            }
            else if (this.ListType == "C")
            {
                if (extendField1.Length >= 1)
                    strTmpWaringOrBonded = extendField1[0] != '1' ? "0" : "1";
                else
                    strTmpWaringOrBonded = "0";
            }
            else
                strTmpWaringOrBonded = "0";
            headRow["EXTEND_FIELD1"] = strTmpWaringOrBonded + (extendField1.Length >= 1 ? extendField1.Substring(1) : string.Empty);
        }

        /// <summary>
        /// Copies the trimmed HEAD EMS_NO and list_no into every row of the default view and resets
        /// EXG_VERSION to 0; rows outside the view are left as they are.
        /// </summary>
        private void FormBillList()
        {
            for (int i = 0; i < listTable.DefaultView.Count; i++)
            {
                DataRow listRow = listTable.DefaultView[i].Row;
                listRow["EMS_NO"] = headRow["EMS_NO"].ToString().Trim();
                listRow["LIST_NO"] = list_no;
                listRow["EXG_VERSION"] = 0;
            }
        }

        /// <summary>
        /// Fills STATUS from the instance and from HEAD, so it must run after FormBillHead.
        /// </summary>
        private void FormBillStatus(string operation, string status)
        {
            statusRow["EMS_NO"] = ems_no;
            statusRow["LIST_NO"] = list_no;
            statusRow["STATUS"] = status;
            // MOD_NUM counts saves: a stored "3" becomes 4, while an empty or non-numeric value,
            // such as DBNull on a new bill, falls into the catch and starts at 0.
            int mod_num ;
            try
            {
                mod_num = int.Parse(statusRow["MOD_NUM"].ToString());
                mod_num = mod_num+1;
            }
            catch
            {
                mod_num = 0;
            }
            statusRow["MOD_NUM"] = mod_num;
            statusRow["MASTER_CUSTOMS"] = this.Custom_Master;
            statusRow["SEND_FLAG"] = "0";
            statusRow["I_E_FLAG"] = ieFlag;
            statusRow["INPUT_DATE"] = headRow["INPUT_DATE"];
            statusRow["ITEMS_NO"] = listTable.DefaultView.Count;
            statusRow["AGENT_CODE"] = headRow["AGENT_CODE"];
            statusRow["COP_CODE"] = Cop_Code;
            statusRow["TYPIST_NO"] = Operator_Code;
            // UP_DATE is stamped only for operations other than "S"; "S" saves keep the previous
            // value.
            if (operation != "S")
                statusRow["UP_DATE"] = DateTime.Now;
            statusRow["TRADE_CODE"] = headRow["TRADE_CO"];
            // TEMP_SEQ_NO is set once, to the list number at the first save, and kept afterwards.
            if(statusRow["TEMP_SEQ_NO"] == System.DBNull.Value)
                statusRow["TEMP_SEQ_NO"] = list_no;
            statusRow["OWNER_CODE"] = headRow["OWNER_CODE"];
            statusRow["OWNER_NAME"] = headRow["OWNER_NAME"];
            statusRow["BILL_NO"] = headRow["BILL_NO"];
            statusRow["SUBBILL_NO"] = headRow["SUBBILL_NO"];
            statusRow["INVOICE_NO"] = headRow["INVOICE_NO"];
            statusRow["EMS_LIST_NO"] = headRow["EMS_LIST_NO"];
            statusRow["EXTEND_FIELD1"] = headRow["WAREHOUSE_INOUT_MODE"];
            // The list type after one space, for example " A".
            statusRow["EXTEND_FIELD2"] = " " + this.ListType;
        }
        #endregion
        #region Print

        /// <summary>
        /// Print the bscBill.
        /// </summary>
        public virtual void Print(){}
        #endregion
        #region Bill lookup

        /// <summary>
        /// Looks up a bill by EMS list number within the current ems_no and returns the first row's
        /// first three columns. An empty result makes Rows[0] throw, so it returns false with all
        /// three outputs empty. The ieFlag and listType parameters hide the fields of the same
        /// name, so the instance is not changed.
        /// </summary>
        public virtual bool IsEmsListNoExist(string strEmsListNo, out string strListNo, out string ieFlag, out string listType)
        {
            strListNo  = string.Empty;
            ieFlag   = string.Empty;
            listType = string.Empty;
            System.Data.DataTable dt = null;
            Hashtable  ht = new Hashtable();
            ht.Add("EMS_LIST_NO", strEmsListNo);
            ht.Add("EMS_NO", ems_no);

            try
            {
                dt = DecBJClientProxy.GetDataTableBySQL("GET_LIST_TYPE",this.HeadTableName,ht);
                strListNo    = dt.Rows[0][0].ToString();
                ieFlag     = dt.Rows[0][1].ToString();
                listType   = dt.Rows[0][2].ToString();
                return true;
            }
            catch(Exception)
            {
                return false;
            }
        }
        #endregion

        #region Quick query

        /// <summary>
        /// Returns the row only when exactly one comes back. A query error, a null table or more
        /// than one row each show a message box and return null; zero rows returns null with no
        /// message.
        /// </summary>
        public static DataRow FetchEmsHeadData(string strEmsNo)
        {
            System.Data.DataTable  dt = null;
            Hashtable  htSql = new Hashtable();
            htSql.Add("EMS_NO", strEmsNo);
            
            try
            {
                dt = DecBJClientProxy.GetRefDataTable("FetchEmsHeadData",htSql);
            }
            catch(Exception e)
            {
                MessageBox.Show(e.Message);
                return null;
            }

            if (dt == null)
            {
                MessageBox.Show("该帐册未备案");
                return null;
            }
            else if (dt != null && dt.Rows.Count == 1)
                return dt.Rows[0];
            else
            {
                if (dt != null && dt.Rows.Count > 1)
                    MessageBox.Show("该账册号不唯一，属于异常情况，请与数据中心人员联系");
                return null;
            }
        }

        /// <summary>
        /// Returns the first matching goods row for copEmsNo and strCopGNo, or null. errMsg is set
        /// when the EMS number is invalid or the query finds nothing; when copEmsNo is empty no
        /// query runs and errMsg stays null.
        /// </summary>
        public DataRow GetEmsGoodsRef(string strCopGNo, string strTradeCode, out string errMsg)
        {
            errMsg = null;
            System.Data.DataTable dtb = new DataTable("CUR_EMS3_ORG_IMG");
            Hashtable ht = new Hashtable();

            if(!emsNoValid)
                errMsg = "该账册未备案";
            else if (copEmsNo != string.Empty)
            {
                ht.Add("COP_EMS_NO", copEmsNo);
                ht.Add("COP_G_NO", strCopGNo );
                dtb = DecBJClientProxy.GetRefDataTable("GET_EMS_GOODS",ht);
                if (dtb == null || dtb.DefaultView.Count == 0)
                    errMsg = "该商品未在账册备案";
            }

            if (dtb != null && dtb.Rows.Count > 0 )
                return dtb.Rows[0];
            return null;
        }

        /// <summary>
        /// Returns an empty table named RELATED_BILL with errMsg empty.
        /// </summary>
        public virtual DataTable CallEmsByCOP_G_NO_Handler(string strEmsNo, string strCopGNo, string strTradeCo, string inOutMode, out string errMsg)
        {
            errMsg = string.Empty;
            
            DataTable dtb = new DataTable("RELATED_BILL");
            
            return dtb;
        }
        #endregion

        #region Delete and save bill

        /// <summary>
        /// Queues statements that subtract the current lines' quantities from the summary rows they
        /// reference, then hands them, the five table names and the bill keys to the proxy in one
        /// call. Any exception is shown in a message box and gives false. statusRow must be bound,
        /// since EMS_NO and MOD_NUM are read from it.
        /// </summary>
        public virtual bool DeleteCurrentBill()
        {
            ArrayList mySqlArray = new ArrayList();

            this.AddSubtractQtySQL(ListTableName, "cur_dec_bjbill_list", list_no, ref mySqlArray);

            Hashtable htSqlParam = new Hashtable();
            htSqlParam.Add("ModSignTableName", ModSignTableName);
            htSqlParam.Add("StatusTableName", StatusTableName);
            htSqlParam.Add("HeadTableName", HeadTableName);
            htSqlParam.Add("ListTableName", ListTableName);
            htSqlParam.Add("SignTableName", SignTableName);
            bool result = false;
            try
            {
                DecBJClientProxy.ExecuteSqlForDeleteCurrentBill(mySqlArray, htSqlParam, ListNo, Operator_Code, statusRow["EMS_NO"].ToString(), statusRow["MOD_NUM"].ToString(), Cop_Code, list_no);
                result = true;
            }
            catch(Exception ee)
            {
                MessageBox.Show( ee.Message);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// When the server already has this bill, queues subtraction of its stored lines'
        /// quantities, passes the table names, and relabels every row with the server's list
        /// number. Then queues inserts for STATUS, SIGN (except for "S"), HEAD and each LIST row,
        /// followed by quantity additions for those rows, and sends both lists to
        /// ExecuteSqlForWriteBscBill. Returns the exception message, or empty on success.
        /// </summary>
        protected virtual string WriteBscBill(string operation)
        {
            string errMsg = string.Empty;
            string list_noLatest = this.GetLatestListNo();
            
            ArrayList mySqlArray = new ArrayList();
            ArrayList mySqlArray2 = new ArrayList();
            Hashtable htSqlParam = new Hashtable();
            
            try
            {
                if (list_noLatest != null && list_noLatest != string.Empty)
                {
                    this.AddSubtractQtySQL(ListTableName, "cur_dec_bjbill_list", list_noLatest, ref mySqlArray);

                    htSqlParam.Add("StatusTableName", StatusTableName);
                    htSqlParam.Add("HeadTableName", HeadTableName);
                    htSqlParam.Add("ListTableName", ListTableName);
                    htSqlParam.Add("SignTableName", SignTableName);
                    
                    statusRow["LIST_NO"] = list_noLatest;
                    headRow["LIST_NO"] = list_noLatest;
                    for (int i = 0; i < listTable.DefaultView.Count; i++)
                        listTable.DefaultView[i].Row["LIST_NO"] = list_noLatest;
                    if (operation != "S")
                        dataSetMain.Tables["SIGN"].DefaultView[0].Row["LIST_NO"] = list_noLatest;
                }

                mySqlArray2.Add(this.FormInsertCommand(dataSetMain, this.StatusTableName, "STATUS", 0));
                if (operation != "S")
                    mySqlArray2.Add(this.FormInsertCommand(dataSetMain, this.SignTableName, "SIGN", 0));
                mySqlArray2.Add(this.FormInsertCommand(dataSetMain, this.HeadTableName, "HEAD", 0));
                
                for (int i = 0; i < dataSetMain.Tables["LIST"].DefaultView.Count; i++)
                    mySqlArray2.Add(this.FormInsertCommand(dataSetMain, this.ListTableName, "LIST", i));
                // Additions go into the second list, kept apart from the subtractions in
                // mySqlArray.
                for (int i = 0; i < dataSetMain.Tables["LIST"].DefaultView.Count; i++)
                    this.AddPlusQtySql("cur_dec_bjbill_list", dataSetMain.Tables["LIST"].DefaultView[i].Row, ref mySqlArray2);
                DecBJClientProxy.ExecuteSqlForWriteBscBill(mySqlArray, mySqlArray2, htSqlParam, list_noLatest);
            }
            catch(Exception eE)
            {
                errMsg = eE.Message;
            }
            return errMsg;
        }

        /// <summary>
        /// Builds one INSERT for view row index of memName, with columns in schema order and
        /// EMS_LIST_NO left out for LIST. Non-empty DateTime values become to_date with the pattern
        /// 'YYYY-MM-DD HH24:MI:SS'; every other value, empty dates included, is its ToString text
        /// passed through CommonFunc.RepInvdChar and quoted. Example: A = "x" and an empty date B
        /// give INSERT INTO T (A,B) VALUES('x','') when RepInvdChar leaves them unchanged.
        /// </summary>
        public string FormInsertCommand(DataSet dataSet, string tableName, string memName, int index)
        {
            string strFieldName = string.Empty;
            string strFieldValue = string.Empty;

            DataTable theTable = dataSet.Tables[memName];
            for(int i=0;i<theTable.Columns.Count;i++)
            {
                string fieldName=theTable.Columns[i].ColumnName;
                if(memName == "LIST" && fieldName == "EMS_LIST_NO")
                    continue;
                strFieldName+=fieldName;
                strFieldName+=",";

                if (dataSet.Tables[memName].Columns[i].DataType == typeof(DateTime))
                    if (theTable.DefaultView[index].Row[fieldName] == null || theTable.DefaultView[index].Row[fieldName].ToString() == string.Empty)
                        strFieldValue = strFieldValue + "'" + CommonFunc.RepInvdChar(theTable.DefaultView[index].Row[fieldName].ToString()) + "'";
                    else
                        strFieldValue = strFieldValue + "to_date('" + ((DateTime)theTable.DefaultView[index].Row[fieldName]).ToString("yyyy-MM-dd H:mm:ss") + "','YYYY-MM-DD HH24:MI:SS')";
                else
                    strFieldValue = strFieldValue + "'" + CommonFunc.RepInvdChar(theTable.DefaultView[index].Row[fieldName].ToString()) + "'";
                strFieldValue += ",";
            }
            // Drops the trailing comma left by the loop.
            strFieldName=strFieldName.Remove(strFieldName.Length -1,1);
            strFieldValue=strFieldValue.Remove(strFieldValue.Length -1,1);

            string strSql="INSERT INTO "+tableName+" ("+strFieldName+") VALUES("+strFieldValue+")";
            
            return strSql;
        }

        protected virtual double GetCurrentStockAmount(string relatedListNo, string relatedListGNo)
        {
            return 0D;
        }
        #endregion

        #region Logic check

        /// <summary>
        /// Accepts every bill here, with an empty message.
        /// </summary>
        protected virtual bool LogicCheckForSubmit(out string LogicCheckResult, int maxErrCount)
        {
            LogicCheckResult = string.Empty; 
            return true ;
        }
        #endregion

        #region Signature

        /// <summary>
        /// Replaces any SIGN row with one built from HEAD, list_no and the operator code. Operation
        /// "U" gives OPER_TYPE "A" and DOMAIN_ID "1"; any other gives "B" and "2". MOD_NUM is
        /// copied from STATUS, so FormBillStatus must have run first. When MakeSign fails it
        /// returns false and SIGN stays empty.
        /// </summary>
        protected bool FormBillSign(string operation)
        {
            dataSetMain.Tables["SIGN"].Clear();
            DataRow signRow = dataSetMain.Tables["SIGN"].NewRow();
            signRow["EMS_NO"] = headRow["EMS_NO"];
            signRow["LIST_NO"] = list_no;
            if (operation == "U")
                signRow["OPER_TYPE"] = "A";
            else
                signRow["OPER_TYPE"] = "B";
            signRow["ICCARD_ID"] = Operator_Code;
            signRow["SIGN_DATE"] = System.DateTime.Now;


            string strSignResult;
            if (!MakeSign(operation, out strSignResult))
                return false;
            signRow["SIGN"] = strSignResult;
            signRow["MOD_NUM"] = statusRow["MOD_NUM"];
            if (operation == "U")
                signRow["DOMAIN_ID"] = "1";
            else
                signRow["DOMAIN_ID"] = "2";

            dataSetMain.Tables["SIGN"].Rows.Add(signRow); 
            return true;
        }

        /// <summary>
        /// Signed text is the HEAD text, the LIST text, the operator code, "A" for "U" or "B"
        /// otherwise, and the current time, which CommonFunc.AddSign signs into strSignResult. A
        /// missing column in either builder is caught and returns false with a message in
        /// strSignResult; a failed AddSign returns false with an empty result.
        /// </summary>
        protected bool MakeSign(string operation, out string strSignResult)
        {
            strSignResult = String.Empty;
            string strStringTobeSigned = string.Empty;

            try
            {
                strStringTobeSigned += this.SignDecBillHead();
                strStringTobeSigned += this.SignDecBillList();
            }
            catch
            {
                strSignResult = "列名有误,请查看数据库";
                return false;
            }
            strStringTobeSigned += Operator_Code;
            if (operation == "U")
                strStringTobeSigned += "A";
            else
                strStringTobeSigned += "B";
            // The time is taken at call time, so signing the same data twice gives different text.
            strStringTobeSigned += System.DateTime.Now.ToString();


            string strKey;
            if (CommonFunc.AddSign(strStringTobeSigned, ref strSignResult, out strKey)) 
                return true;
            else
            {
                strSignResult = string.Empty;
                return false;
            }

        }

        /// <summary>
        /// Joins HEAD fields in a fixed order, each followed by "||"; ToString turns DBNull into an
        /// empty string. Field set and order define the signed text, so changing either changes
        /// every signature. A missing column throws, which MakeSign catches.
        /// </summary>
        protected string SignDecBillHead()
        {
            string strSignTobeHead = string.Empty;

            strSignTobeHead += headRow["EMS_NO"].ToString() + "||";
            strSignTobeHead += headRow["EMS_LIST_NO"].ToString() + "||";
            strSignTobeHead += headRow["LIST_NO"].ToString() + "||";
            strSignTobeHead += headRow["LIST_TYPE"].ToString() + "||";

            strSignTobeHead += headRow["TRADE_CO"].ToString() + "||";
            strSignTobeHead += headRow["TRADE_NAME"].ToString() + "||";

            strSignTobeHead += headRow["AGENT_CODE"].ToString() + "||";
            strSignTobeHead += headRow["AGENT_NAME"].ToString() + "||";

            strSignTobeHead += headRow["ITEMS_NO"].ToString() + "||";

            strSignTobeHead += headRow["LIST_DECLARE_DATE"].ToString() + "||";
            strSignTobeHead += headRow["ENT_DECLARE_DATE"].ToString() + "||";

            strSignTobeHead += headRow["ENT_NO"].ToString() + "||";
            strSignTobeHead += headRow["DEJOU_DATE"].ToString() + "||";
            strSignTobeHead += headRow["DEDUC_DATE"].ToString() + "||";

            strSignTobeHead += headRow["ID_CARD"].ToString() + "||";
            strSignTobeHead += headRow["ID_CARD_PWD"].ToString() + "||";
            strSignTobeHead += headRow["INPUT_DATE"].ToString() + "||";
            strSignTobeHead += headRow["INPUT_ER"].ToString() + "||";
            strSignTobeHead += headRow["I_E_PORT"].ToString() + "||";
            strSignTobeHead += headRow["MASTER_CUSTOMS"].ToString() + "||";
            strSignTobeHead += headRow["DECLARE_MARK"].ToString() + "||";
            strSignTobeHead += headRow["EXE_MARK"].ToString() + "||";
            strSignTobeHead += headRow["I_E_MARK"].ToString() + "||";
            strSignTobeHead += headRow["G_MARK"].ToString() + "||";
            strSignTobeHead += headRow["TRAF_MODE"].ToString() + "||";

            strSignTobeHead += headRow["TRADE_MODE"].ToString() + "||";

            strSignTobeHead += headRow["DEJOU_MARK"].ToString() + "||";
            strSignTobeHead += headRow["PROCESS_MARK"].ToString() + "||";


            strSignTobeHead += headRow["NOTE_AMOUNT"].ToString() + "||";
            strSignTobeHead += headRow["NOTE_QTY"].ToString() + "||";

            strSignTobeHead += headRow["MODIFY_MARK"].ToString() + "||";
            strSignTobeHead += headRow["NOTE"].ToString() + "||";
            strSignTobeHead += headRow["STATE"].ToString() + "||";

            strSignTobeHead += headRow["SEND_FLAG"].ToString() + "||";
            strSignTobeHead += headRow["INPUTE_CODE"].ToString() + "||";
            strSignTobeHead += headRow["INPUT_NAME"].ToString() + "||";
            strSignTobeHead += headRow["SUBLIST_NO"].ToString() + "||";

            strSignTobeHead += headRow["WAREHOUSE_INOUT_MODE"].ToString() + "||";
            strSignTobeHead += headRow["TRANS_MODE"].ToString() + "||";

            strSignTobeHead += headRow["OWNER_CODE"].ToString() + "||";
            strSignTobeHead += headRow["OWNER_NAME"].ToString() + "||";
            strSignTobeHead += headRow["BILL_NO"].ToString() + "||";
            strSignTobeHead += headRow["SUBBILL_NO"].ToString() + "||";
            strSignTobeHead += headRow["INVOICE_NO"].ToString() + "||";
            strSignTobeHead += headRow["INOUT_WAREHOUSE_DATETIME"].ToString() + "||";
            strSignTobeHead += headRow["DATE_LIMIT"].ToString() + "||";
            strSignTobeHead += headRow["USER_FIELD"].ToString() + "||";
            strSignTobeHead += headRow["USER_NOTE"].ToString() + "||";
            strSignTobeHead += headRow["GOODS_PROVIDER"].ToString() + "||";
            strSignTobeHead += headRow["ORDER_NO"].ToString() + "||";
            strSignTobeHead += headRow["IFURGENT"].ToString() + "||";
            strSignTobeHead += headRow["EXTEND_NUMBER1"].ToString() + "||";
            strSignTobeHead += headRow["EXTEND_FIELD1"].ToString() + "||";
            strSignTobeHead += headRow["EXTEND_FIELD2"].ToString() + "||";
            strSignTobeHead += headRow["EXTEND_FIELD3"].ToString() + "||";
            strSignTobeHead += headRow["EXTEND_FIELD4"].ToString() + "||";
            strSignTobeHead += headRow["EXTEND_FIELD5"].ToString() + "||";
            strSignTobeHead += headRow["EXTEND_FIELD6"].ToString() + "||";
            strSignTobeHead += headRow["EXTEND_FIELD7"].ToString() + "||";
            strSignTobeHead += headRow["EXTEND_FIELD8"].ToString() + "||";

            return strSignTobeHead;
        }

        /// <summary>
        /// For every visible LIST row appends "!!" and then the row's fields, each followed by
        /// "||", so two lines give "!!a||b||...!!a||b||...". A bill with no lines gives an empty
        /// string.
        /// </summary>
        protected string SignDecBillList()
        {
            string strSignTobeList = string.Empty;

            for (int i = 0; i < listTable.DefaultView.Count; i++)
            {
                DataRow goodsRow = listTable.DefaultView[i].Row;

                strSignTobeList += "!!";

                strSignTobeList += goodsRow["EMS_NO"].ToString() + "||";
                strSignTobeList += goodsRow["LIST_NO"].ToString() + "||";
                strSignTobeList += goodsRow["LIST_G_NO"].ToString() + "||";
                strSignTobeList += goodsRow["EM_G_NO"].ToString() + "||";

                strSignTobeList += goodsRow["EXG_VERSION"].ToString() + "||";
                strSignTobeList += goodsRow["COP_G_NO"].ToString() + "||";
                strSignTobeList += goodsRow["ENT_G_NO"].ToString() + "||";

                strSignTobeList += goodsRow["CODE_T"].ToString() + "||";
                strSignTobeList += goodsRow["CODE_S"].ToString() + "||";
                strSignTobeList += goodsRow["CLASS_MARK"].ToString() + "||";
                strSignTobeList += goodsRow["G_NAME"].ToString() + "||";
                strSignTobeList += goodsRow["G_MODEL"].ToString() + "||";

                strSignTobeList += goodsRow["UNIT"].ToString() + "||";
                strSignTobeList += goodsRow["UNIT_1"].ToString() + "||";
                strSignTobeList += goodsRow["UNIT_2"].ToString() + "||";
                strSignTobeList += goodsRow["COUNTRY_CODE"].ToString() + "||";
                strSignTobeList += goodsRow["DEC_PRICE"].ToString() + "||";
                strSignTobeList += goodsRow["USD_PRICE"].ToString() + "||";
                strSignTobeList += goodsRow["EXCHANGE_RATE"].ToString() + "||";

                strSignTobeList += goodsRow["DEC_TOTAL"].ToString() + "||";
                strSignTobeList += goodsRow["CURR"].ToString() + "||";
                strSignTobeList += goodsRow["FACTOR_1"].ToString() + "||";
                strSignTobeList += goodsRow["FACTOR_2"].ToString() + "||";
                strSignTobeList += goodsRow["FACTOR_WT"].ToString() + "||";
                strSignTobeList += goodsRow["FACTOR_RATE"].ToString() + "||";
                strSignTobeList += goodsRow["QTY"].ToString() + "||";

                strSignTobeList += goodsRow["GROSS_WT"].ToString() + "||";
                strSignTobeList += goodsRow["WET_WT"].ToString() + "||";
                strSignTobeList += goodsRow["USE_TYPE"].ToString() + "||";
                strSignTobeList += goodsRow["DUTY_MODE"].ToString() + "||";
                strSignTobeList += goodsRow["NOTE_1"].ToString() + "||";
                strSignTobeList += goodsRow["NOTE_2"].ToString() + "||";
                strSignTobeList += goodsRow["NOTE"].ToString() + "||";
                strSignTobeList += goodsRow["MODIFY_MARK"].ToString() + "||";

                strSignTobeList += goodsRow["G_ENG_NAME"].ToString() + "||";
                strSignTobeList += goodsRow["CONTAINER_NO"].ToString() + "||";
                strSignTobeList += goodsRow["DUE_RETURN_AMOUNT"].ToString() + "||";
                strSignTobeList += goodsRow["STOCK_AMOUNT"].ToString() + "||";
                strSignTobeList += goodsRow["GOODS_PLACE"].ToString() + "||";
                strSignTobeList += goodsRow["GOOD_DESTINATION"].ToString() + "||";
                strSignTobeList += goodsRow["IN_ENTRY_ID"].ToString() + "||";
                strSignTobeList += goodsRow["RELATED_LIST_NO"].ToString() + "||";

                strSignTobeList += goodsRow["EXTEND_NUMBER1"].ToString() + "||";
                strSignTobeList += goodsRow["EXTEND_FIELD1"].ToString() + "||";
                strSignTobeList += goodsRow["EXTEND_FIELD2"].ToString() + "||";
                strSignTobeList += goodsRow["EXTEND_FIELD3"].ToString() + "||";
                strSignTobeList += goodsRow["EXTEND_FIELD4"].ToString() + "||";
                strSignTobeList += goodsRow["EXTEND_FIELD5"].ToString() + "||";
                strSignTobeList += goodsRow["EXTEND_FIELD6"].ToString() + "||";
                strSignTobeList += goodsRow["EXTEND_FIELD7"].ToString() + "||";
                strSignTobeList += goodsRow["EXTEND_FIELD8"].ToString() + "||";

                strSignTobeList += goodsRow["CLEAR_QTY"].ToString() + "||";
                strSignTobeList += goodsRow["OWE_QTY"].ToString() + "||";
            }

            return strSignTobeList;
        }
        #endregion

        #region Quantity helpers
        /// <summary>
        /// AddSubtractQtySQL
        /// </summary>
        public virtual void AddSubtractQtySQL(string ListTableName, string SumTableName, string strListNo, ref ArrayList SqlArray)
        {
            // Reads the stored lines of strListNo with GET_BILL_QTY and appends one update per
            // line that has RELATED_LIST_NO, lowering note_num on the SumTableName row for that
            // related list and line EXTEND_NUMBER1. Example: QTY 5.5, related "R1", line "2" gives
            // update T set note_num=nvl(note_num,0)-5.5 where list_no='R1' and list_g_no='2'. A
            // null QTY subtracts 0. A failed query, a null table or no rows appends nothing and
            // raises nothing.
            string strSql;
            string strQty;
            DataTable dataTable = null;
            Hashtable htSqlParam = new Hashtable();
            htSqlParam.Add("LIST_NO", strListNo);
            
            try 
            {
                dataTable = DecBJClientProxy.GetDataTableBySQL("GET_BILL_QTY", ListTableName, htSqlParam);
            }
            catch
            {
                return;
            }

            if (dataTable == null) return;

            if (dataTable.Rows.Count == 0) return;

            foreach (DataRow dr in dataTable.Rows)
            {
                if (dr["RELATED_LIST_NO"] == System.DBNull.Value)
                    continue;
                if (dr["QTY"] == System.DBNull.Value)
                    strQty = "0";
                else
                    strQty = FormatQtyForSql(dr["QTY"]);
                strSql="update "+SumTableName;
                strSql+=" set note_num=";
                strSql+="nvl(note_num,0)-"+strQty;
                strSql+=" where"; 
                // Single quotes in the keys are doubled so they stay inside the SQL literal.
                strSql+=" list_no='"+dr["RELATED_LIST_NO"].ToString().Replace("'", "''") +"'";
                strSql+=" and list_g_no='"+dr["EXTEND_NUMBER1"].ToString().Replace("'", "''")+"'";
                SqlArray.Add(strSql);
            }

            
          }
                
        /// <summary>
        /// AddPlusQtySql
        /// </summary>
        public virtual void AddPlusQtySql(string SumTableName, DataRow row, ref ArrayList SqlArray)
        {
            // Single-row counterpart of AddSubtractQtySQL that adds QTY to note_num instead; a row
            // without RELATED_LIST_NO appends nothing.
            if (row["RELATED_LIST_NO"] == System.DBNull.Value) return;

            string strSql;
            string strQty;
            if (row["QTY"] == System.DBNull.Value)
                strQty = "0";
            else
                strQty = FormatQtyForSql(row["QTY"]);
            strSql="update "+SumTableName;
            strSql+=" set note_num=";
            strSql+="nvl(note_num,0)+"+strQty;
            strSql+=" where"; 
            strSql+=" list_no='"+row["RELATED_LIST_NO"].ToString().Replace("'", "''") +"'";
            strSql+=" and list_g_no='"+row["EXTEND_NUMBER1"].ToString().Replace("'", "''")+"'";
                                
            SqlArray.Add(strSql);
            
         }

        private static string FormatQtyForSql(object qty)
        {
            // Invariant culture on both sides keeps '.' as the decimal point in SQL, so 5.5 stays
            // "5.5" even where the local culture writes "5,5". A non-numeric value makes
            // Convert.ToDecimal throw.
            return Convert.ToDecimal(qty, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// AddSubtractQty
        /// </summary>
        public virtual void AddSubtractQty(string ListTableName, string SumTableName, string strListNo)
        {
            
            // Selects the same lines as AddSubtractQtySQL, but calls ExecuteSqlForCountQty at once
            // for each, with mode 1 and the quantity taken straight from QTY.ToString. Exceptions
            // from those calls are not caught, so a failure partway leaves the earlier calls
            // already made.
            string strQty;
            DataTable dataTable = null;
            Hashtable htSqlParam = new Hashtable();
            htSqlParam.Add("LIST_NO", strListNo);
            
            try 
            {
                dataTable = DecBJClientProxy.GetDataTableBySQL("GET_BILL_QTY", ListTableName, htSqlParam);
            }
            catch
            {
                return;
            }
            
            if (dataTable == null) return;
            if (dataTable.Rows.Count == 0) return;

            foreach (DataRow dr in dataTable.Rows)
            {
                if (dr["RELATED_LIST_NO"] == System.DBNull.Value)
                    continue;
                if (dr["QTY"] == System.DBNull.Value)
                    strQty = "0";
                else
                    strQty = dr["QTY"].ToString();

                Hashtable htSqlParam1 = new Hashtable();
                htSqlParam1.Add("SumQty", strQty);
                htSqlParam1.Add("LIST_NO", dr["RELATED_LIST_NO"].ToString());
                htSqlParam1.Add("LIST_G_NO", dr["EXTEND_NUMBER1"].ToString());

                DecBJClientProxy.ExecuteSqlForCountQty(1, SumTableName, htSqlParam1);
            }
                          
        }
        
        /// <summary>
        /// AddPlusQty
        /// </summary>
        public virtual void AddPlusQty(string SumTableName, DataRow row)
        {

            // Single-row counterpart of AddSubtractQty that calls ExecuteSqlForCountQty with mode
            // 0.
            if (row["RELATED_LIST_NO"] == System.DBNull.Value) return;

            string strQty;
            if (row["QTY"] == System.DBNull.Value)
                strQty = "0";
            else
                strQty = row["QTY"].ToString();

            Hashtable htSqlParam1 = new Hashtable();
            htSqlParam1.Add("SumQty", strQty);
            htSqlParam1.Add("LIST_NO", row["RELATED_LIST_NO"].ToString());
            htSqlParam1.Add("LIST_G_NO", row["EXTEND_NUMBER1"].ToString());

            DecBJClientProxy.ExecuteSqlForCountQty(0, SumTableName, htSqlParam1);
        }


        /// <summary>
        /// FormInsertSQL
        /// </summary>
        public virtual void FormInsertSQL(DataSet dataSet,string tableName,string memName,int index)
        {
            // Builds the same column and value lists as FormInsertCommand but passes them to
            // ExecuteSqlForFormInsert instead of returning SQL.
            string strFieldName=string.Empty;
            string strFieldValue=string.Empty;
            
            DataTable theTable=dataSet.Tables[memName];
            for(int i=0;i<theTable.Columns.Count;i++)
            {
                string fieldName=theTable.Columns[i].ColumnName;
                if(memName == "LIST" && fieldName == "EMS_LIST_NO")
                    continue;
                strFieldName+=fieldName;
                strFieldName+=",";

                if (dataSet.Tables[memName].Columns[i].DataType == typeof(DateTime))
                    if (theTable.DefaultView[index].Row[fieldName] == null || theTable.DefaultView[index].Row[fieldName].ToString() == string.Empty)
                        strFieldValue = strFieldValue + "'" + CommonFunc.RepInvdChar(theTable.DefaultView[index].Row[fieldName].ToString()) + "'";
                    else
                        strFieldValue = strFieldValue + "to_date('" + ((DateTime)theTable.DefaultView[index].Row[fieldName]).ToString("yyyy-MM-dd H:mm:ss") + "','YYYY-MM-DD HH24:MI:SS')";
                else
                    strFieldValue = strFieldValue + "'" + CommonFunc.RepInvdChar(theTable.DefaultView[index].Row[fieldName].ToString()) + "'";
                strFieldValue += ",";
            }
            strFieldName=strFieldName.Remove(strFieldName.Length -1,1);
            strFieldValue=strFieldValue.Remove(strFieldValue.Length -1,1);

            DecBJClientProxy.ExecuteSqlForFormInsert(tableName, strFieldName, strFieldValue);
        }
        #endregion

        #region Status check

        /// <summary>
        /// Returns true when the bill may be changed, and an empty list number means unsaved and
        /// passes. Type "A" and types "C"/"E" each use their own status query and code list; any
        /// other type shows a message and fails. If the query returns a row, its status code is
        /// turned into a display name with CodeListSet.CLS.Code2Value, shown, and the check fails;
        /// no rows passes. A query exception is shown and fails.
        /// </summary>
        public bool CheckBillSavedStatus()
        {
            if (this.ListNo == string.Empty || this.ListNo.Trim() == "")
                return true;

            string sqlID = string.Empty;
            string codeListName = string.Empty;
            if (this.ListType == "A")
            {
                sqlID = "CHECK_ORIBILL_SAVED_STATUS";
                codeListName = "DecBJORIBillStatus";
            }
            else if (this.ListType == "C" || this.ListType == "E")
            {
                sqlID = "CHECK_BILL_SAVED_STATUS";
                codeListName = "DecBJBillStatus";
            }
            else
            {
                MessageBox.Show("非法的清单类型！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            DataTable dt;
            Hashtable htSqlParam = new Hashtable();
            htSqlParam.Add("LIST_NO", list_no);
            try
            {
                dt = DecBJClientProxy.GetDataTableBySQL(sqlID, "", htSqlParam);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (dt.Rows.Count > 0)
            {
                MessageBox.Show("当前清单所处状态为[" + Renlera.Common.Data.CodeListSet.CLS.Code2Value(codeListName, dt.Rows[0][0].ToString()) + "]，不许操作！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            else
                return true;

        }
        #endregion
    }
}
