/*
 * Edits a list of detail rows: an scListView shows the rows of a bound DataTable, and the
 * inherited text boxes edit the selected row. DataTransfer copies the table, sorted by LIST_G_NO,
 * into a string table the list view shows, and ShowTotals then appends one summary item per
 * currency. Selecting an item loads its row into the boxes through Data2UI, and typing writes back
 * through the changed handlers. InsertRecord saves the boxes as an update, an append or an insert
 * before the selection. Items whose first sub-item is "1" are totals and never map to data rows.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Renlera.Common.SmartControl;
using Renlera.Common.Data;

namespace Renlera.DEC.UI
{
	public class BscList : BscControlBase
	{
        protected ContextMenu contextMenuListView;

        protected MenuItem menuItemInsert;
        protected MenuItem menuItemDelete;
		
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// Bound data. Its DefaultView, sorted by LIST_G_NO, fixes the item order, so list index i
		/// maps to DefaultView[i].
		/// </summary>
		protected DataTable dataTable;

		/// <summary>
		/// String copy of dataTable that listView shows, with code columns translated to display
		/// text.
		/// </summary>
		private DataTable listViewTable;
		/// <summary>
		/// Per-currency sums rebuilt by each ShowTotals call.
		/// </summary>
		private DataTable subTotal;

		public scListView listView;

		/// <summary>
		/// When true, InsertRecord inserts before the selected item and renumbers the rows after
		/// it, and the changed handlers stop writing into the selected row.
		/// </summary>
		public bool InsertFlag;

		protected string InsertG_no;

		/// <summary>
		/// Row count taken when DataSource was last set to a table.
		/// </summary>
		protected int initCount;

		public BscList()
		{

			InitializeComponent();
			InsertFlag=false;
			MakeTotalTable();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuListView = new System.Windows.Forms.ContextMenu();
            this.menuItemInsert = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.listView = new Renlera.Common.SmartControl.scListView();
            this.contextMenuListView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemInsert,
            this.menuItemDelete});
            this.menuItemInsert.Index = 0;
            this.menuItemInsert.Text = "插入";
            this.menuItemInsert.Click += new System.EventHandler(this.menuItemInsert_Click);
            this.menuItemDelete.Index = 1;
            this.menuItemDelete.Text = "删除";
            this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
            this.listView.ContextMenu = this.contextMenuListView;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            this.listView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView_MouseUp);
            this.listView.Enter += new System.EventHandler(this.listView_Enter);
            this.Controls.Add(this.listView);
            this.Name = "DecBJORIEmsControlBase";
            this.Size = new System.Drawing.Size(150, 112);

        }
		#endregion

		 public DataTable DataSource
		{
			get
			{
				return dataTable;
			}

			set
			{				
				// Setting null stores it and stops. Otherwise ColumnNames must already be set,
				// because DataTransfer clears and fills the listViewTable it creates.
				dataTable=value;
				if(dataTable==null)
					return;

                foreach (Control c in this.Controls)
                {
                    if (c.GetType() == typeof(scTextBox) || c.GetType().IsSubclassOf(typeof(scTextBox)))
                        toolTip.SetToolTip(c, c.Text);
                }
				DataTransfer();
				// Clears the boxes after the list is rebuilt, so no stale row values remain and no
				// row selected in the old list takes the cleared values.
				initRow(false);
				this.initCount=dataTable.Rows.Count;
			}
		}
		
		private string[] strColumns;
		public string[] ColumnNames
		{
			get
			{
				return strColumns;
			}

			set
			{
				// The first name gets no column in listViewTable, but ListNameIndex still counts
				// it. Names are therefore addressed by their position in the whole array as
				// sub-item indexes, and sub-item 0 carries the "1" totals marker.
				strColumns=value;
				listViewTable=new DataTable("TMP_LIST");
				for(int i=1;i<strColumns.Length;i++)
					listViewTable.Columns.Add(new System.Data.DataColumn(strColumns[i],typeof(string)));

				listView.DataSource=listViewTable;
			}
		}

		private void MakeTotalTable()
		{
			// All three columns are decimal; CURR holds the currency code parsed as an integer.
			subTotal=new System.Data.DataTable("SUBTOTAL");

			subTotal.Columns.Add("QTY",typeof(decimal));
			subTotal.Columns.Add("DEC_TOTAL",typeof(decimal));
			subTotal.Columns.Add("CURR",typeof(decimal));
		}

		/// <summary>
		/// Groups the rows by CURR text and sums QTY and DEC_TOTAL. For example, two rows of
		/// currency 502 with QTY 2 and 3 give one total of 5. A value that fails to parse is left
		/// out of its sum. Each group then becomes one list item after the data items, with the
		/// first one labelled 总计.
		/// </summary>
		public virtual void ShowTotals()
		{
			subTotal.Rows.Clear();

			DataView dv=dataTable.DefaultView;
			string currValue;
			DataRow dr;
			for(int i=0;i<dv.Count; i++)
			{
				currValue=dv[i].Row["CURR"].ToString();
				
				bool flag=false;

				for(int j=0;j<subTotal.DefaultView.Count ; j++)
				{
					// Matching is done on text, so the stored decimal code must print the same as
					// the row's CURR, such as 502 against 502.
					if(currValue==subTotal.DefaultView[j].Row["CURR"].ToString())
					{
						dr=subTotal.DefaultView[j].Row;
						flag=true;
						
						try
						{
							dr["QTY"]=double.Parse(dr["QTY"].ToString()) + double.Parse(dv[i].Row["QTY"].ToString());
							dr["DEC_TOTAL"]=double.Parse(dr["DEC_TOTAL"].ToString()) + double.Parse(dv[i].Row["DEC_TOTAL"].ToString());
						}
						catch
						{}

						break;
					}
				}

				if(!flag)
				{
					try
					{
						dr=subTotal.NewRow();
						// The row is added before its fields are set; its totals start at 0, so a
						// QTY or DEC_TOTAL that does not parse is skipped as in the matched case.
						subTotal.Rows.Add(dr);

						dr["CURR"]=int.Parse(dv[i].Row["CURR"].ToString());
						dr["QTY"]=0;
						dr["DEC_TOTAL"]=0;
						dr["QTY"]=double.Parse(dv[i].Row["QTY"].ToString());
						dr["DEC_TOTAL"]=double.Parse(dv[i].Row["DEC_TOTAL"].ToString());
					}
					catch
					{	
					}
				}
			}


			subTotal.AcceptChanges();

			for(int i=0; i<subTotal.Rows.Count; i++)
			{
				dr=subTotal.Rows[i];
				
				// Each item gets one sub-item per column name. Setting sub-item 0 to "1" marks it
				// as a total for the selection, insert and edit handlers.
				ListViewItem lvi=new ListViewItem(new string[strColumns.Length]);
				if(i==0)
					lvi.SubItems[ListNameIndex("LIST_G_NO")].Text="总计";
					
				lvi.SubItems[ListNameIndex("QTY")].Text= dr["QTY"].ToString();
				lvi.SubItems[ListNameIndex("DEC_TOTAL")].Text=dr["DEC_TOTAL"].ToString();
				lvi.SubItems[ListNameIndex("CURR")].Text=CodeListSet.CLS.Code2Value(CodeLists.CURR, dr["CURR"].ToString());

				lvi.SubItems[0].Text="1";

				this.listView.Items.Add(lvi);
			}



		}

		/// <summary>
		/// Empties every direct child box, sets its state to normal and its code or value to null,
		/// and makes it editable. It then runs the SwitchControl and SetDefaultValues hooks, which
		/// may lock boxes again or prefill them. With focusFlag it also activates focusControl and
		/// scrolls to the last item, ready for a new entry.
		/// </summary>
		protected virtual void initRow(bool focusFlag)
		{
			foreach (Control c in this.Controls)
			{
				if (c.GetType() == typeof(scTextBox) || c.GetType().IsSubclassOf(typeof(scTextBox)))
				{
					c.Text = string.Empty;
					((scTextBox)c).State = ControlState.normal;

					if (c.GetType() == typeof(scCodeTextBox))
						((scCodeTextBox)c).Code = null;
					else if (c.GetType() == typeof(scScaleTextBox))
						((scScaleTextBox)c).Value = null;
					else if (c.GetType() == typeof(scDateTextBox))
						((scDateTextBox)c).Value = null;

					CommonFunc.Switch_Control((scTextBox)c, true);
					
				}
			}
			
			SwitchControl();
			SetDefaultValues();

			if (focusFlag)
			{
				if (focusControl != null)
					this.ActiveControl = focusControl;

				if (listView.Items.Count > 0)
					listView.EnsureVisible(listView.Items.Count - 1);

			}

		}

		/// <summary>
		/// Shows the list selection while the panel has focus and puts the list key prompt in the
		/// status bar; the Leave override hides the selection and clears the prompt.
		/// </summary>
		protected override void ControlBase_Enter(object sender, EventArgs e)
		{
			listView.HideSelection=false;
			Renlera.Framework.BaseCommonControl.StatusEventArgs statusEventArgs = new Renlera.Framework.BaseCommonControl.StatusEventArgs();
			statusEventArgs.StatusInfo = null;

            statusEventArgs.PromptInfo = "Ctrl+Del:删除一项列表内容；Ctrl+Enter:完成列表录入";
			
			FireStatusBarEvent(this,statusEventArgs);
		}

		protected override void ControlBase_Leave(object sender, EventArgs e)
		{
			listView.HideSelection=true;
			Renlera.Framework.BaseCommonControl.StatusEventArgs statusEventArgs = new Renlera.Framework.BaseCommonControl.StatusEventArgs();
			statusEventArgs.StatusInfo = null;
			statusEventArgs.PromptInfo = string.Empty;
			FireStatusBarEvent(this,statusEventArgs);
		}

		protected int ListNameIndex(string name)
		{
			// Returns -1 for a name not in ColumnNames.
			return Array.IndexOf(strColumns, name);
		}

		#region ListView functions
		protected virtual void listView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Selection changes are ignored while the list is disabled.
			if (!listView.Enabled)
				return;

			if (listView.SelectedItems.Count <= 0)
			{
				initRow(false);		
				return;		
			}
			
			// List index equals DefaultView index because both are sorted by LIST_G_NO and totals
			// come last; a selected total row has no data row and clears the boxes.
			int j = listView.SelectedItems[0].Index;
			if (listView.SelectedItems[0].SubItems[0].Text == "1")
			{
				initRow(false);
				return;
			}
			Data2UI(dataTable.DefaultView[j].Row);

			// After the row is loaded, SwitchControl may lock boxes for it, and the tooltips are
			// refreshed to the new text.
			SwitchControl();

            foreach (Control c in this.Controls)
			{
				if (c.GetType() == typeof(scTextBox) || c.GetType().IsSubclassOf(typeof(scTextBox)))
					toolTip.SetToolTip(c, c.Text);
			}

			
		}

		protected virtual void listView_MouseUp(object sender, MouseEventArgs e)
		{
			// A click that leaves no item selected starts a new entry, with the boxes cleared and
			// focused.
			if (listView.SelectedItems.Count > 0)
				return;
			initRow(true);	

		}
		#endregion

		protected override void Init()
		{
			initRow(false);
		}

		#region Enter
		protected void listView_Enter(object sender, EventArgs e)
		{
		}	
		#endregion

		#region Insert_Record()
		public virtual string InsertRecord()
		{
			// Returns CheckValid's message, with nothing saved, or an empty string after a save.
			string errMsg;
			int savedIndex=0;
			if(!CheckValid(out errMsg))
				return errMsg;

			// With nothing or a total row selected, the entry is appended.
			if(listView.SelectedItems.Count <= 0 || listView.SelectedItems[0].SubItems[0].Text=="1")
			{
				DataRow dr=dataTable.NewRow();					
				UI2Data(dr);
				dataTable.Rows.Add(dr);
				// Assumes UI2Data filled LIST_G_NO; savedIndex is the new row's 0-based position,
				// so item 5 gives 4.
				savedIndex=short.Parse(dr["LIST_G_NO"].ToString())-1;
				
			}
			else
			{
				int index=listView.SelectedItems[0].Index;
				if (!InsertFlag) 
				{
					// Update: writes the boxes into the selected row; an index outside the view
					// saves nothing.
					if(index>=0 && index<dataTable.DefaultView.Count )
					{
						UI2Data(dataTable.DefaultView[index].Row);		
						savedIndex=index;
					}
				}
				else
				{
					int totalcount=dataTable.DefaultView.Count;
                    int i;

                    // Walking down from the last row, each row at or after the selected index gets
                    // its LIST_G_NO raised by one. In a list numbered 1 to 5, inserting at index 2
                    // turns 3, 4, 5 into 4, 5, 6 and leaves 3 free. The cast needs LIST_G_NO to be
                    // a decimal column.
                    for (i = totalcount - 1; i >= index; i--)
						dataTable.DefaultView[i].Row["LIST_G_NO"]=(decimal)dataTable.DefaultView[i].Row["LIST_G_NO"]+1;

					DataRow dr=dataTable.NewRow();
					UI2Data(dr);
					dataTable.Rows.Add(dr);
					InsertFlag=false;
					savedIndex=short.Parse(dr["LIST_G_NO"].ToString())-1;
				}
			}
					
			// KeepPrevValues runs before the list is rebuilt and before the next item or a blank
			// entry replaces the box contents.
			KeepPrevValues();			
			DataTransfer();	
			
			// savedIndex+1 selects the row after the one just saved, so entry moves on; after the
			// last row the boxes are cleared instead.
			if (savedIndex + 1 < dataTable.DefaultView.Count)
				listView.Items[savedIndex+1].Selected=true;
			else
				initRow(true);

			return string.Empty;

		}
		#endregion

		public virtual void KeepPrevValues()
		{

		}

		public virtual void SetDefaultValues()
		{

		}

		#region DataTransfer()
		/// <summary>
		/// Rebuilds listViewTable from the rows in LIST_G_NO order, copying each listed column as
		/// text, then rebinds the list and appends the totals. Every listed column must exist in
		/// dataTable, or the row indexer throws.
		/// </summary>
		public virtual void DataTransfer()
		{
			if(dataTable == null)
			{
				return;
			}

			listViewTable.Clear();

			dataTable.DefaultView.Sort="LIST_G_NO";

			for (int i = 0; i < dataTable.DefaultView.Count; i++)
			{
				DataRow dr=listViewTable.NewRow();
				for (int j = 0; j < listViewTable.Columns.Count; j++)
				{
					string s=string.Empty;
                    CodeLists cl = default(CodeLists);

					switch (listViewTable.Columns[j].ColumnName)
					{
						case("CURR"):
                            cl = CodeLists.CURR;
							break;
						case("COUNTRY_CODE"):
                            cl = CodeLists.COUNTRY;
							break;
					}

					s=dataTable.DefaultView[i].Row[listViewTable.Columns[j].ColumnName].ToString();
					// CURR and COUNTRY_CODE are shown through the code list; a default enum value
					// means the text is copied untranslated.
					if (cl != default(CodeLists))
						dr[j] = CodeListSet.CLS.Code2Value(cl, s);
					else
						dr[j] = s;
				}
				listViewTable.Rows.Add(dr);
			}

			
			listView.DataSource=listViewTable;
			ShowTotals();

		}	
		#endregion

		#region TextChanged functions
		/// <summary>
		/// Live edit for plain boxes: while not inserting and with a data item selected, copies the
		/// box text to the matching list cell and to the row. Decimal columns are parsed, and
		/// DBNull is stored when parsing fails. Any exception, such as one from a name with no list
		/// column, is swallowed and the edit stays unsaved.
		/// </summary>
		protected void DecListCommonTextChanged(object sender, EventArgs e)
		{
			if (!InsertFlag)
			{
				try
				{
					if( listView.SelectedItems.Count > 0 && listView.SelectedItems[0].SubItems[0].Text != "1")
					{
						string sType=((Control)sender).Name.Remove(0,7).ToUpper();
						string svalue=((Control)sender).Text;
						int index1 = listView.SelectedItems[0].Index;
                        int index2 = ListNameIndex(sType);
						listView.Items[index1].SubItems[index2].Text=svalue;

                        if (dataTable.Columns[sType].DataType == typeof(System.Decimal))
						{
							try
							{								
								dataTable.DefaultView[index1].Row[sType]=decimal.Parse(svalue);
							}
							catch
							{
								dataTable.DefaultView[index1].Row[sType]=System.DBNull.Value;
							}
							
						}
						else
						{
							dataTable.DefaultView[index1].Row[sType]=svalue;
						}
						
					}

				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Same as the text handler for code boxes: the list cell shows the box text, while the row
		/// stores the box's Code.
		/// </summary>
		protected void DecListCommonCodeChanged(object sender, EventArgs e)
		{
            if (!InsertFlag)
            {
                try
                {
                    if (listView.SelectedItems.Count > 0 && listView.SelectedItems[0].SubItems[0].Text != "1")
                    {
                        string sType = ((Control)sender).Name.Remove(0, 7).ToUpper();
                        string svalue = ((Control)sender).Text;
                        int index1 = listView.SelectedItems[0].Index;
                        int index2 = ListNameIndex(sType);
                        listView.Items[index1].SubItems[index2].Text = svalue;
                        dataTable.DefaultView[index1].Row[sType] = ((scCodeTextBox)sender).Code;
                    }

                }
                catch
                {
                }
            }
		}
		#endregion

		private void menuItemInsert_Click(object sender, System.EventArgs e)
		{
			// Both menu items pass their caption to menuItem_Click, which does nothing unless a
			// subclass overrides it.
			menuItem_Click("插入");
		}

		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			menuItem_Click("删除");
		}

		/// <summary>
		/// 右击菜单事件
		/// </summary>
		protected virtual void menuItem_Click(string menuText)
		{
		}
	}
}
