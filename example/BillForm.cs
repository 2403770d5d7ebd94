/*
 * Runs a bill-entry window in which one current BscBill is edited through a header panel and an
 * item panel and driven by a row of toolbar buttons. Every button and the Load handler go through
 * Run, so any exception ends in a message box and does not escape the form. MakeBill picks the
 * bill class from the kind and I/E choices and binds the two panels to it. Bind then pushes the
 * bill's list number, head row and item table back into the UI after each action. Save, copy and
 * stock lookup first pull the head boxes into the head row, so edits typed into the panel reach
 * the bill before it acts.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Renlera.Common.SmartControl;
using Renlera.DEC.UI;
using Renlera.Framework.BaseCommonControl;

namespace Renlera.DEC.Example
{
	/// <summary>
	/// The bill-entry window: the bill's head and items, a choice of bill kind and I/E, and the
	/// buttons that drive the bill.
	/// </summary>
	public class BillForm : Form
	{
		/// <summary>
		/// Passed unchanged into every bill that MakeBill creates, as the company code, company
		/// name and operator code.
		/// </summary>
		private const string CopCode = "1101910001";
		private const string CopName = "北京示例保税仓储有限公司";
		private const string OperatorCode = "0001";

		/// <summary>
		/// headFields and headCaptions are read in pairs by index in the constructor, so both
		/// arrays must keep the same length and the same order; each now has 17 entries.
		/// </summary>
		private static readonly string[] headFields = { "EMS_NO", "TRADE_CO", "TRADE_NAME", "AGENT_CODE", "AGENT_NAME", "OWNER_CODE",
			"OWNER_NAME", "I_E_PORT", "MASTER_CUSTOMS", "I_E_MARK", "WAREHOUSE_INOUT_MODE", "BILL_NO", "SUBBILL_NO", "INVOICE_NO",
			"TRAF_MODE", "TRADE_MODE", "TRANS_MODE" };
		private static readonly string[] headCaptions = { "帐册编号", "经营单位代码", "经营单位名称", "申报单位代码", "申报单位名称", "货主单位代码",
			"货主单位名称", "进出口岸", "主管海关", "进出口标志", "出入库方式", "提运单号", "分运单号", "发票号",
			"运输方式", "贸易方式", "成交方式" };

		/// <summary>
		/// The panels are created once and reused for every bill that MakeBill binds to them.
		/// </summary>
		private BscHead head = new BscHead();
		private ItemPanel items = new ItemPanel();
		private ComboBox kindBox = new ComboBox();
		private ComboBox ieBox = new ComboBox();
		private TextBox listNoBox = new TextBox();
		private Label statusLine = new Label();
		/// <summary>
		/// The current bill. NewBill, OpenBill and DeleteBill replace it, and it stays null until
		/// the Load handler's NewBill succeeds.
		/// </summary>
		private BscBill bill;

		public BillForm()
		{
			Text = "Renlera DEC 清单录入示例";
			ClientSize = new Size(1200, 860);

			FlowLayoutPanel tools = new FlowLayoutPanel();
			tools.Dock = DockStyle.Top;
			tools.Height = 34;
			kindBox.DropDownStyle = ComboBoxStyle.DropDownList;
			// MakeBill reads only the first character of the chosen text, so each entry must begin
			// with its kind letter, A, C or E.
			kindBox.Items.AddRange(new object[] { "A 原始事务财务账用料表", "C 保税仓出入库清单", "E 保税仓加工清单" });
			kindBox.SelectedIndex = 0;
			kindBox.Width = 180;
			ieBox.DropDownStyle = ComboBoxStyle.DropDownList;
			ieBox.Items.AddRange(new object[] { "I 进口", "E 出口" });
			ieBox.SelectedIndex = 0;
			ieBox.Width = 70;
			listNoBox.Width = 110;
			Label listNoLabel = new Label();
			listNoLabel.Text = "清单编号";
			listNoLabel.TextAlign = ContentAlignment.MiddleRight;
			listNoLabel.Width = 60;
			tools.Controls.AddRange(new Control[] { kindBox, ieBox, listNoLabel, listNoBox });
			AddButton(tools, "新建", NewBill);
			AddButton(tools, "打开", OpenBill);
			// Both buttons share SaveBill: the draft button passes "S" and the declare button
			// passes "U".
			AddButton(tools, "暂存", delegate { SaveBill("S"); });
			AddButton(tools, "申报", delegate { SaveBill("U"); });
			AddButton(tools, "复制", CopyBill);
			AddButton(tools, "删除", DeleteBill);
			AddButton(tools, "打印", PrintBill);
			AddButton(tools, "录入商品项", EnterItem);
			AddButton(tools, "关联库存", ShowRelatedStock);

			// The I_E_MARK lookup below uses the name "txtHead" plus the field name, which matches
			// the prefix passed here.
			for (int i = 0; i < headFields.Length; i++)
				ItemPanel.AddField(head, i, "lblH_", "txtHead", headFields[i], headCaptions[i], new scTextBox());
			// Saving the bill sets I/E from the choice above.
			BscControlBase.Switch_Control((scTextBox)head.Controls["txtHeadI_E_MARK"], false);
			head.Dock = DockStyle.Top;
			// The height is 12 plus 27 for each row of fields, where the row count is the field
			// count divided by ItemPanel.Columns and rounded up; for example, with 4 columns, (17
			// + 3) / 4 = 5 rows gives 12 + 135 = 147.
			head.Height = 12 + 27 * ((headFields.Length + ItemPanel.Columns - 1) / ItemPanel.Columns);
			head.BorderStyle = BorderStyle.FixedSingle;
			items.Dock = DockStyle.Fill;
			statusLine.Dock = DockStyle.Bottom;
			statusLine.Height = 22;
			statusLine.BorderStyle = BorderStyle.Fixed3D;
			statusLine.TextAlign = ContentAlignment.MiddleLeft;

			// WinForms docks controls from the last one in the collection to the first. The status
			// line and the toolbar therefore take their edges first, the head goes under the
			// toolbar, and the Fill panel, added first, gets whatever space is left.
			Controls.Add(items);
			Controls.Add(head);
			Controls.Add(tools);
			Controls.Add(statusLine);
			tools.TabIndex = 0;
			head.TabIndex = 1;
			items.TabIndex = 2;

			// Both panels report focus and prompt text through the same status line.
			head.StatusBarEvent += new StatusBarEventHandler(ShowStatus);
			items.StatusBarEvent += new StatusBarEventHandler(ShowStatus);
			Load += delegate
			{
				// Each step has its own Run, so a failure while laying out the list still lets the
				// first bill be made.
				Run(SetUpList);
				Run(NewBill);
			};
		}

		private void AddButton(Control tools, string text, Action action)
		{
			Button button = new Button();
			button.Text = text;
			button.AutoSize = true;
			// Wrapping the action in Run keeps any exception from reaching the WinForms message
			// loop.
			button.Click += delegate { Run(action); };
			tools.Controls.Add(button);
		}

		/// <summary>
		/// Runs a button's work; whatever goes wrong is shown in a message box.
		/// </summary>
		private void Run(Action action)
		{
			// Whatever the action changed before it threw stays changed; nothing is rolled back or
			// retried.
			try
			{
				action();
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex);
				MessageBox.Show(this, ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void ShowStatus(object sender, StatusEventArgs e)
		{
			// StatusInfo wins whenever it is non-empty; PromptInfo shows only when StatusInfo is
			// null or empty.
			statusLine.Text = e.StatusInfo != null && e.StatusInfo != string.Empty ? e.StatusInfo : e.PromptInfo;
		}

		private void SetUpList()
		{
			items.listView.Dock = DockStyle.Bottom;
			// The list view sits at the bottom and takes the panel height less 12 and 27 per row
			// of item boxes, so the boxes stay visible above it.
			items.listView.Height = items.Height - 12 - 27 * ItemPanel.Rows;
			// The column order set here is the order of the cells in each list row.
			items.ColumnNames = new string[] { "", "LIST_G_NO", "COP_G_NO", "G_NAME", "QTY", "UNIT", "DEC_PRICE", "DEC_TOTAL", "CURR",
				"RELATED_LIST_NO", "EXTEND_NUMBER1" };
		}

		/// <summary>
		/// A bill of the chosen kind and I/E, bound to the panels.
		/// </summary>
		private BscBill MakeBill()
		{
			string kind = kindBox.Text.Substring(0, 1);
			string ieFlag = ieBox.Text.Substring(0, 1);
			BscBill newBill;
			// Any kind other than A or C, which means E, gets the processing bill class.
			if (kind == "A")
				newBill = new DecBJOriEmsBill(ieFlag, CopCode, CopName, OperatorCode);
			else if (kind == "C")
				newBill = new DecBJEmsBill(ieFlag, CopCode, CopName, OperatorCode);
			else
				newBill = new DecBJJGEmsBill(ieFlag, CopCode, CopName, OperatorCode);
			// The bill is given the same panel instances the form shows, so both see the same
			// boxes.
			newBill.headControl = head;
			newBill.listControl = items;
			return newBill;
		}

		/// <summary>
		/// Shows the bill in the panels.
		/// </summary>
		private void Bind()
		{
			// Runs after every action that changes the bill, so the number box, head boxes and
			// item list always show the current bill.
			listNoBox.Text = bill.ListNo;
			head.Data2UI(bill.HeadRow);
			items.DataSource = bill.ListTable;
		}

		private void Say(string text)
		{
			statusLine.Text = text;
		}

		private void NewBill()
		{
			bill = MakeBill();
			// Assigning ListNo is what loads data; the empty number gives a blank bill.
			bill.ListNo = "";
			Say("新清单：" + kindBox.Text + "，" + ieBox.Text);
			Bind();
		}

		private void OpenBill()
		{
			string listNo = listNoBox.Text.Trim();
			if (listNo == string.Empty)
			{
				MessageBox.Show(this, "请输入清单编号", "打开");
				return;
			}
			// The bill is loaded into a temporary first. If assigning the number throws because
			// the list is not found, Run reports the error and the current bill is left in place.
			// The class comes from the current kind and I/E choices, not from the saved list.
			BscBill opened = MakeBill();
			opened.ListNo = listNo;
			bill = opened;
			Say("已打开清单 " + listNo + "，状态 " + bill.Status);
			Bind();
		}

		/// <summary>
		/// Takes the head boxes into the bill and saves it: "S" as a draft, "U" to declare.
		/// </summary>
		private void SaveBill(string operation)
		{
			// When the status check fails the method returns with no further message.
			if (!bill.CheckBillSavedStatus())
				return;

			head.UI2Data(bill.HeadRow);
			// The bill's properties are copied from the head row just filled, so both agree when
			// Save runs.
			bill.EmsNo = bill.HeadRow["EMS_NO"].ToString();
			bill.InoutMode = bill.HeadRow["WAREHOUSE_INOUT_MODE"].ToString();
			bill.Custom_Master = bill.HeadRow["MASTER_CUSTOMS"].ToString();

			string errMsg;
			// A draft is saved with status "0" and a declaration with "1". On failure the panels
			// are not rebound, so the user's edits remain on screen.
			if (!bill.Save(operation, operation == "S" ? "0" : "1", out errMsg))
			{
				MessageBox.Show(this, errMsg, operation == "S" ? "暂存" : "申报", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			Say((operation == "S" ? "已暂存清单 " : "已申报清单 ") + bill.ListNo);
			// Rebinding shows the list number that a first save assigns.
			Bind();
		}

		private void CopyBill()
		{
			// The head edits are taken in before clearing, so the copy keeps what is on screen; it
			// gets its own number only when it is next saved.
			head.UI2Data(bill.HeadRow);
			bill.ClearDataForCopy();
			Say("已复制为新清单，尚未保存");
			Bind();
		}

		private void DeleteBill()
		{
			// The number is read before NewBill replaces the bill, so the final message still
			// names the deleted list.
			string listNo = bill.ListNo;
			if (listNo == string.Empty)
			{
				MessageBox.Show(this, "清单尚未保存", "删除");
				return;
			}
			if (MessageBox.Show(this, "删除清单 " + listNo + "？", "删除", MessageBoxButtons.YesNo) != DialogResult.Yes)
				return;
			if (!bill.CheckBillSavedStatus() || !bill.DeleteCurrentBill())
				return;
			NewBill();
			// This overwrites the status text that NewBill has just set.
			Say("已删除清单 " + listNo);
		}

		private void PrintBill()
		{
			if (bill.ListNo == string.Empty)
			{
				MessageBox.Show(this, "请先保存清单", "打印");
				return;
			}
			bill.Print();
			Say("已打印清单 " + bill.ListNo);
		}

		private void EnterItem()
		{
			// InsertRecord reports failure through a non-empty message rather than an exception.
			string errMsg = items.InsertRecord();
			if (errMsg != string.Empty)
				MessageBox.Show(this, errMsg, "录入商品项", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Lists the approved items with the current item's goods number that still have stock.
		/// </summary>
		private void ShowRelatedStock()
		{
			// The lookup takes the filing number, trading company and in/out mode from the head as
			// currently typed, together with the selected item's goods number.
			head.UI2Data(bill.HeadRow);
			DataRow headRow = bill.HeadRow;
			string errMsg;
			DataTable stock = bill.CallEmsByCOP_G_NO_Handler(headRow["EMS_NO"].ToString(), items.CopGNo, headRow["TRADE_CO"].ToString(),
				headRow["WAREHOUSE_INOUT_MODE"].ToString(), out errMsg);
			// An error message and an empty result are handled apart, so the user never sees both
			// the error and the no-stock box.
			if (errMsg != string.Empty)
				MessageBox.Show(this, errMsg, "关联库存", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			if (stock == null || stock.Rows.Count == 0)
			{
				if (errMsg == string.Empty)
					MessageBox.Show(this, "货号 " + items.CopGNo + " 没有可用的关联库存", "关联库存");
				return;
			}

			Form list = new Form();
			list.Text = "关联库存：货号 " + items.CopGNo;
			list.ClientSize = new Size(1200, 240);
			scListView view = new scListView();
			view.Dock = DockStyle.Fill;
			view.DataSource = stock;
			FlowLayoutPanel bottom = new FlowLayoutPanel();
			bottom.Dock = DockStyle.Bottom;
			bottom.Height = 32;
			Button close = new Button();
			close.Text = "关闭";
			close.AutoSize = true;
			// With this DialogResult and the CancelButton setting, both the button and Esc close
			// the dialog.
			close.DialogResult = DialogResult.Cancel;
			bottom.Controls.Add(close);
			list.Controls.Add(view);
			list.Controls.Add(bottom);
			list.CancelButton = close;
			list.ShowDialog(this);
			// A form shown with ShowDialog is only hidden on close, so it is disposed here.
			list.Dispose();
		}
	}
}
