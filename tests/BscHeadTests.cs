/*
 * Tests BscHead, which matches header boxes to row columns by the name "txtHead" plus the column
 * name, using a HeadPanel subclass that holds code, plain, scale and date boxes. Data2UI must show
 * values as text and blank boxes that have no column, and UI2Data must write edits back typed as
 * decimals and dates, turning unparsable text into DBNull. ViewOnly must reach only boxes placed
 * directly on the panel, entering a box must raise StatusBarEvent with the box's Comment, and
 * ReplaceInvalidCharacter must double single quotes.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Renlera.Common.SmartControl;
using Xunit;

namespace Renlera.DEC.UI.Tests
{
	public class BscHeadTests
	{
		// A header panel as the client's forms build one; NOTE sits in a group panel.
		class HeadPanel : BscHead
		{
			public scCodeTextBox txtHeadTRADE_CO = new scCodeTextBox();
			/// <summary>
			/// NO_SUCH has no column in the schema, and NOTE is not wired to Control_Enter.
			/// </summary>
			public scTextBox txtHeadTRADE_NAME = new scTextBox(), txtHeadNOTE_QTY = new scTextBox(), txtHeadNO_SUCH = new scTextBox(), txtHeadNOTE = new scTextBox();
			public scScaleTextBox txtHeadNOTE_AMOUNT = new scScaleTextBox();
			public scDateTextBox txtHeadINPUT_DATE = new scDateTextBox();

			public HeadPanel()
			{
				foreach (scTextBox b in new scTextBox[] { txtHeadTRADE_CO, txtHeadTRADE_NAME, txtHeadNOTE_QTY, txtHeadNO_SUCH, txtHeadNOTE_AMOUNT, txtHeadINPUT_DATE })
				{
					// Control_Enter is what raises StatusBarEvent when a box gets focus.
					b.Enter += Control_Enter;
					Controls.Add(b);
				}
				txtHeadTRADE_CO.Name = "txtHeadTRADE_CO";
				txtHeadTRADE_NAME.Name = "txtHeadTRADE_NAME";
				txtHeadNOTE_QTY.Name = "txtHeadNOTE_QTY";
				txtHeadNO_SUCH.Name = "txtHeadNO_SUCH";
				txtHeadNOTE_AMOUNT.Name = "txtHeadNOTE_AMOUNT";
				txtHeadINPUT_DATE.Name = "txtHeadINPUT_DATE";
				txtHeadNOTE.Name = "txtHeadNOTE";
				txtHeadTRADE_NAME.Comment = "经营单位名称";
				Panel group = new Panel();
				group.Controls.Add(txtHeadNOTE);
				// NOTE lives inside the group panel, so it is not a direct child of the header.
				Controls.Add(group);
			}
		}

		static DataRow Head()
		{
			// The row is added to its table so that it has a table and schema behind it while the
			// test runs.
			DataTable t = DecDataTable.GetDEC_BJORIBILL_HEADSchema();
			DataRow r = t.NewRow();
			r["LIST_NO"] = "L1";
			r["TRADE_CO"] = "1101910001";
			r["TRADE_NAME"] = "北京示例";
			r["NOTE_QTY"] = 12.5m;
			r["NOTE_AMOUNT"] = 3m;
			r["INPUT_DATE"] = new DateTime(2024, 3, 5);
			t.Rows.Add(r);
			return r;
		}

		[Fact]
		public void Data2UI_ShowsRowValues_UI2DataWritesEditsBackTyped()
		{
			DataRow r = Head();
			HeadPanel p = new HeadPanel();
			p.txtHeadNO_SUCH.Text = "stale";
			// The box with no matching column loses its old text, so Data2UI clears every named
			// box it cannot fill.
			p.Data2UI(r);
			Assert.Equal("1101910001", p.txtHeadTRADE_CO.Code);
			Assert.Equal("北京示例", p.txtHeadTRADE_NAME.Text);
			Assert.Equal("12.5", p.txtHeadNOTE_QTY.Text);
			Assert.Equal("3", p.txtHeadNOTE_AMOUNT.Value);
			// The date box shows DateTime.ToString() in the current culture.
			Assert.Equal(new DateTime(2024, 3, 5).ToString(), p.txtHeadINPUT_DATE.Value);
			Assert.Equal(string.Empty, p.txtHeadNO_SUCH.Text);

			p.txtHeadTRADE_CO.Code = "1101910002";
			p.txtHeadTRADE_NAME.Text = "新名";
			p.txtHeadNOTE_QTY.Text = "7";
			p.txtHeadNOTE_AMOUNT.Value = "7.25";
			p.txtHeadINPUT_DATE.Value = "2025-01-02";
			p.UI2Data(r);
			Assert.Equal("1101910002", r["TRADE_CO"]);
			Assert.Equal("新名", r["TRADE_NAME"]);
			// Text goes back typed by column: "7" is stored as decimal 7 and "2025-01-02" as a
			// DateTime.
			Assert.Equal(7m, r["NOTE_QTY"]);
			Assert.Equal(7.25m, r["NOTE_AMOUNT"]);
			Assert.Equal(new DateTime(2025, 1, 2), r["INPUT_DATE"]);
		}

		[Fact]
		public void UI2Data_UnparsableNumberOrDate_GivesDBNull()
		{
			DataRow r = Head();
			HeadPanel p = new HeadPanel();
			// Text that is not a number, an empty value and text that is not a date all become
			// DBNull instead of throwing.
			p.txtHeadNOTE_QTY.Text = "x1";
			p.txtHeadNOTE_AMOUNT.Value = string.Empty;
			p.txtHeadINPUT_DATE.Value = "bad";
			p.UI2Data(r);
			Assert.Equal(DBNull.Value, r["NOTE_QTY"]);
			Assert.Equal(DBNull.Value, r["NOTE_AMOUNT"]);
			Assert.Equal(DBNull.Value, r["INPUT_DATE"]);
		}

		[Fact]
		public void ViewOnly_LocksDirectChildBoxes_AndUnlocksThem()
		{
			HeadPanel p = new HeadPanel();
			p.ViewOnly = true;
			Assert.False(p.txtHeadTRADE_CO.Enabled);
			Assert.False(p.txtHeadNOTE_AMOUNT.Enabled);
			// The nested NOTE box keeps Enabled true, so ViewOnly does not reach into child
			// panels.
			Assert.True(p.txtHeadNOTE.Enabled);
			p.ViewOnly = false;
			Assert.True(p.txtHeadTRADE_CO.Enabled);
			Assert.True(p.txtHeadNOTE_AMOUNT.Enabled);
		}

		[Fact]
		public void EnteringBox_RaisesStatusBarEventWithItsComment()
		{
			using (Form form = new Form())
			{
				HeadPanel p = new HeadPanel();
				form.Controls.Add(p);
				form.Show();
				// Focus is moved and events are pumped before subscribing, so only the later entry
				// into TRADE_NAME is recorded.
				p.txtHeadTRADE_CO.Focus();
				Application.DoEvents();
				object sender = null;
				string info = null;
				p.StatusBarEvent += delegate(object s, Renlera.Framework.BaseCommonControl.StatusEventArgs e)
				{
					sender = s;
					info = e.StatusInfo;
				};
				p.txtHeadTRADE_NAME.Focus();
				Application.DoEvents();
				// The sender is the panel, not the box, and the text is the box's Comment.
				Assert.Same(p, sender);
				Assert.Equal("经营单位名称", info);
			}
		}

		[Fact]
		public void ReplaceInvalidCharacter_DoublesQuotes()
		{
			Assert.Equal("O''Neil''s", BscControlBase.ReplaceInvalidCharacter("O'Neil's"));
			// Each single quote is doubled; a null input returns null.
			Assert.Null(BscControlBase.ReplaceInvalidCharacter(null));
		}
	}
}
