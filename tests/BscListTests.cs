/*
 * Tests BscList through an ItemPanel subclass whose boxes are named "txtList" plus the column
 * name, with a DataTable of three items added out of order. The list must sort rows by LIST_G_NO,
 * show currency and country names instead of codes, and add one total row per currency. Selecting
 * a row must copy its raw values into the boxes. InsertRecord must append, overwrite or insert
 * before the selection and then move the selection. Typing into wired boxes must write through to
 * the selected row, and the context menu must reach menuItem_Click.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Renlera.Common.SmartControl;
using Xunit;

namespace Renlera.DEC.UI.Tests
{
	public class BscListTests
	{
		// An item-list panel as the client's forms build one; G_NAME is not wired to the edit events.
		class ItemPanel : BscList
		{
			public scTextBox txtListLIST_G_NO = new scTextBox(), txtListG_NAME = new scTextBox(), txtListQTY = new scTextBox(), txtListDEC_TOTAL = new scTextBox();
			public scCodeTextBox txtListCURR = new scCodeTextBox(), txtListCOUNTRY_CODE = new scCodeTextBox();
			/// <summary>
			/// Records the text that the overridden menuItem_Click receives, so the test can see
			/// which menu entry fired.
			/// </summary>
			public string Menu;

			public ItemPanel()
			{
				foreach (scTextBox b in new scTextBox[] { txtListLIST_G_NO, txtListG_NAME, txtListQTY, txtListDEC_TOTAL, txtListCURR, txtListCOUNTRY_CODE })
					Controls.Add(b);
				txtListLIST_G_NO.Name = "txtListLIST_G_NO";
				txtListG_NAME.Name = "txtListG_NAME";
				txtListQTY.Name = "txtListQTY";
				txtListDEC_TOTAL.Name = "txtListDEC_TOTAL";
				txtListCURR.Name = "txtListCURR";
				txtListCOUNTRY_CODE.Name = "txtListCOUNTRY_CODE";
				txtListLIST_G_NO.TextChanged += DecListCommonTextChanged;
				txtListQTY.TextChanged += DecListCommonTextChanged;
				txtListDEC_TOTAL.TextChanged += DecListCommonTextChanged;
				txtListCURR.TextChanged += DecListCommonCodeChanged;
				txtListCOUNTRY_CODE.TextChanged += DecListCommonCodeChanged;
				// The unnamed first column is empty on item rows and holds "1" on total rows.
				ColumnNames = new string[] { "", "LIST_G_NO", "G_NAME", "QTY", "DEC_TOTAL", "CURR", "COUNTRY_CODE" };
			}

			protected override void menuItem_Click(string menuText)
			{
				Menu = menuText;
			}

			public string Boxes()
			{
				// The six box texts are joined with "|", in column order.
				return string.Join("|", txtListLIST_G_NO.Text, txtListG_NAME.Text, txtListQTY.Text, txtListDEC_TOTAL.Text, txtListCURR.Text, txtListCOUNTRY_CODE.Text);
			}

			public string Cells(int item)
			{
				string s = listView.Items[item].SubItems[0].Text;
				for (int i = 1; i < listView.Items[item].SubItems.Count; i++)
					s += "|" + listView.Items[item].SubItems[i].Text;
				return s;
			}

			public void Select(int item)
			{
				listView.Items[item].Selected = true;
			}
		}

		static DataTable Items()
		{
			DataTable t = DecDataTable.GetDEC_BJORIBILL_LISTSchema();
			t.Columns["LIST_NO"].DefaultValue = "L1";
			// The rows are added as items 3, 1, 2, so the list's sort by item number shows in the
			// cells.
			t.Rows.Add(Item(t, 3, "C", 2, 20, "502", "502"));
			t.Rows.Add(Item(t, 1, "A", 10, 100, "502", "304"));
			t.Rows.Add(Item(t, 2, "B", 5, 50, "142", "142"));
			return t;
		}

		static DataRow Item(DataTable t, int no, string name, decimal qty, decimal total, string curr, string country)
		{
			DataRow r = t.NewRow();
			r["LIST_G_NO"] = no;
			r["G_NAME"] = name;
			r["QTY"] = qty;
			r["DEC_TOTAL"] = total;
			r["CURR"] = curr;
			r["COUNTRY_CODE"] = country;
			return r;
		}

		static ItemPanel Shown(Form form, DataTable t)
		{
			ItemPanel p = new ItemPanel();
			form.Controls.Add(p);
			form.Show();
			p.DataSource = t;
			return p;
		}

		[Fact]
		public void DataSource_ShowsRowsByItemNoThenOneTotalPerCurrency()
		{
			using (Form form = new Form())
			{
				ItemPanel p = Shown(form, Items());
				// Three items plus one total row for each of the two currencies gives five list
				// rows.
				Assert.Equal(5, p.listView.Items.Count);
				Assert.Equal("|1|A|10|100|美元|德国", p.Cells(0));
				Assert.Equal("|2|B|5|50|人民币|中国", p.Cells(1));
				Assert.Equal("|3|C|2|20|美元|美国", p.Cells(2));
				// Currency 502 totals items 1 and 3: QTY 10 + 2 = 12 and DEC_TOTAL 100 + 20 = 120.
				// The label appears only on the first total row.
				Assert.Equal("1|总计||12|120|美元|", p.Cells(3));
				Assert.Equal("1|||5|50|人民币|", p.Cells(4));

				// A first row of a currency with no quantity leaves its total to the later rows.
				DataTable t = Items();
				t.Rows[1]["QTY"] = DBNull.Value;
				p.DataSource = t;
				// The total drops both A's quantity and its amount of 100, leaving only C's 2 and
				// 20.
				Assert.Equal("1|总计||2|20|美元|", p.Cells(3));
			}
		}

		[Fact]
		public void SelectingRowFillsBoxes_ClearingSelectionEmptiesThem()
		{
			using (Form form = new Form())
			{
				DataTable t = Items();
				ItemPanel p = Shown(form, t);
				p.Select(1);
				// The boxes receive raw codes, here 142, even though the list shows names.
				Assert.Equal("2|B|5|50|142|142", p.Boxes());
				p.listView.SelectedItems.Clear();
				// Clearing the selection empties the boxes but writes nothing back, so row B keeps
				// its values.
				Assert.Equal("|||||", p.Boxes());
				Assert.Equal("B", t.DefaultView[1]["G_NAME"]);
				Assert.Equal(5m, t.DefaultView[1]["QTY"]);
				p.Select(1);
				p.Select(3);
				// Selecting a total row leaves the boxes empty.
				Assert.Equal("|||||", p.Boxes());
			}
		}

		[Fact]
		public void DataSource_SetAgainWhileRowSelected_LeavesNewRowsIntact()
		{
			using (Form form = new Form())
			{
				ItemPanel p = Shown(form, Items());
				p.Select(0);
				DataTable t = Items();
				// Replacing the table while a row is selected must not push the emptied boxes into
				// the new rows.
				p.DataSource = t;
				Assert.Equal("|1|A|10|100|美元|德国", p.Cells(0));
				Assert.Equal("|2|B|5|50|人民币|中国", p.Cells(1));
				Assert.Equal("|3|C|2|20|美元|美国", p.Cells(2));
				Assert.Equal("|||||", p.Boxes());
			}
		}

		[Fact]
		public void InsertRecord_WithoutSelection_AppendsRowAndClearsBoxes()
		{
			using (Form form = new Form())
			{
				DataTable t = Items();
				ItemPanel p = Shown(form, t);
				p.txtListLIST_G_NO.Text = "4";
				p.txtListG_NAME.Text = "D";
				p.txtListQTY.Text = "1";
				p.txtListDEC_TOTAL.Text = "9";
				p.txtListCURR.Text = "142";
				Assert.Equal(string.Empty, p.InsertRecord());
				Assert.Equal(4, t.Rows.Count);
				// The new row takes the typed values, and COUNTRY_CODE stays empty because its box
				// was not filled.
				Assert.Equal("|4|D|1|9|人民币|", p.Cells(3));
				// The totals have moved down one row; currency 142 is now 5 + 1 = 6 and 50 + 9 =
				// 59.
				Assert.Equal("1|||6|59|人民币|", p.Cells(5));
				Assert.Empty(p.listView.SelectedItems);
				Assert.Equal("|||||", p.Boxes());
			}
		}

		[Fact]
		public void InsertRecord_OverwritesSelectedRow_ThenSelectsNextOrClearsAfterLast()
		{
			using (Form form = new Form())
			{
				DataTable t = Items();
				ItemPanel p = Shown(form, t);
				p.Select(0);
				p.txtListG_NAME.Text = "A2";
				// The boxes still hold row 0's other values, so only G_NAME changes.
				p.InsertRecord();
				Assert.Equal("A2", t.DefaultView[0]["G_NAME"]);
				Assert.Equal("|1|A2|10|100|美元|德国", p.Cells(0));
				// After an overwrite the next item is selected and its values fill the boxes.
				Assert.Equal(1, p.listView.SelectedItems[0].Index);
				Assert.Equal("2|B|5|50|142|142", p.Boxes());

				p.Select(2);
				p.txtListG_NAME.Text = "C2";
				p.InsertRecord();
				Assert.Equal("C2", t.DefaultView[2]["G_NAME"]);
				// The last item has no next item, so the selection is cleared instead of landing
				// on a total row.
				Assert.Empty(p.listView.SelectedItems);
				Assert.Equal("|||||", p.Boxes());
			}
		}

		[Fact]
		public void InsertRecord_WithInsertFlag_InsertsBeforeSelectedAndRenumbers()
		{
			using (Form form = new Form())
			{
				DataTable t = Items();
				ItemPanel p = Shown(form, t);
				p.Select(1);
				p.InsertFlag = true;
				p.txtListG_NAME.Text = "NEW";
				p.txtListQTY.Text = "3";
				// With InsertFlag set, typing in a wired box does not write into the selected row.
				Assert.Equal(5m, t.DefaultView[1]["QTY"]);
				p.InsertRecord();
				Assert.False(p.InsertFlag);
				Assert.Equal("|1|A|10|100|美元|德国", p.Cells(0));
				// The new row is inserted before B and takes the boxes' other values, copied from
				// B when it was selected; the items after it are renumbered 3 and 4.
				Assert.Equal("|2|NEW|3|50|人民币|中国", p.Cells(1));
				Assert.Equal("|3|B|5|50|人民币|中国", p.Cells(2));
				Assert.Equal("|4|C|2|20|美元|美国", p.Cells(3));
				// InsertFlag resets after one use, and the selection follows B to its new place.
				Assert.Equal(2, p.listView.SelectedItems[0].Index);
				Assert.Equal("3|B|5|50|142|142", p.Boxes());
			}
		}

		[Fact]
		public void TypingInWiredBoxes_ChangesSelectedRowAndItsCell()
		{
			using (Form form = new Form())
			{
				DataTable t = Items();
				ItemPanel p = Shown(form, t);
				p.Select(1);
				p.txtListQTY.Text = "7";
				p.txtListCURR.Text = "502";
				Assert.Equal(7m, t.DefaultView[1]["QTY"]);
				Assert.Equal("502", t.DefaultView[1]["CURR"]);
				// A typed value goes straight into the cell as text, so CURR shows the code 502
				// and not its name.
				Assert.Equal("|2|B|7|50|502|142", p.Cells(1));
				p.txtListQTY.Text = "x";
				// Unparsable text becomes DBNull in the selected row only, and the other rows keep
				// their values.
				Assert.Equal(DBNull.Value, t.DefaultView[1]["QTY"]);
				Assert.Equal(10m, t.DefaultView[0]["QTY"]);
			}
		}

		[Fact]
		public void ContextMenuItems_ReachMenuItemClick()
		{
			using (Form form = new Form())
			{
				ItemPanel p = Shown(form, Items());
				// Menu item 0 sends the insert text and item 1 the delete text.
				p.listView.ContextMenu.MenuItems[0].PerformClick();
				Assert.Equal("插入", p.Menu);
				p.listView.ContextMenu.MenuItems[1].PerformClick();
				Assert.Equal("删除", p.Menu);
			}
		}
	}
}
