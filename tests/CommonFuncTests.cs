/*
 * Exercises the static helpers of CommonFunc, one behaviour per test. The helpers cover reading
 * cells and keyed rows from a DataTable, formatting strings and numbers, copying between named
 * text boxes and a DataRow, registry defaults and message signing. Most tests build their data
 * from HeadTable. Its single row holds a quoted key, a decimal and a null date, which cover the
 * edge cases. The form tests show the form before calling the copy methods. The registry and
 * signing tests restore the machine state in finally blocks.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Renlera.Common.SmartControl;
using Xunit;

namespace Renlera.DEC.UI.Tests
{
	public class CommonFuncTests
	{
		static DataTable HeadTable()
		{
			DataTable table = new DataTable();
			table.Columns.Add("SEQ_NO", typeof(string));
			table.Columns.Add("BILL_NO", typeof(string));
			table.Columns.Add("GROSS_WT", typeof(decimal));
			table.Columns.Add("D_DATE", typeof(DateTime));
			// The apostrophe in the key tests quote handling in row lookups, and the DBNull date
			// tests the empty-value paths.
			table.Rows.Add("A'1", "B1", 3.25m, DBNull.Value);
			return table;
		}

		[Fact]
		public void SafeRead_GivesValueOrEmpty()
		{
			DataTable table = HeadTable();
			Assert.Equal("B1", CommonFunc.SafeRead(table, 0, "BILL_NO"));
			// A DBNull cell and a row index past the end both read as an empty string rather than
			// throwing.
			Assert.Equal("", CommonFunc.SafeRead(table, 0, "D_DATE"));
			Assert.Equal("", CommonFunc.SafeRead(table, 5, "BILL_NO"));
		}

		[Fact]
		public void ReadField_KeyWithQuote_FindsRow()
		{
			DataTable table = HeadTable();
			// Finding the row whose key contains an apostrophe shows the key is escaped before the
			// lookup; a key with no match gives an empty string.
			Assert.Equal("B1", CommonFunc.ReadField(table, "SEQ_NO", "A'1", "BILL_NO"));
			Assert.Equal("", CommonFunc.ReadField(table, "SEQ_NO", "A2", "BILL_NO"));
		}

		[Fact]
		public void FormatDate_GivesYyyyMMddOrEmpty()
		{
			// Input that parses as a date is reduced to yyyyMMdd with the time dropped; unparsable
			// input yields an empty string.
			Assert.Equal("20240305", CommonFunc.FormatDate("2024-03-05 10:20"));
			Assert.Equal("", CommonFunc.FormatDate("not a date"));
		}

		[Fact]
		public void GetFakeXmlNodeValue_KeepsSpaces()
		{
			// The text between the tags comes back untrimmed.
			Assert.Equal(" 00037598 ", CommonFunc.GetFakeXmlNodeValue("<Head><ChmlNo> 00037598 </ChmlNo></Head>", "ChmlNo"));
		}

		[Fact]
		public void GetFakeXmlNodeValue_MissingOrMisplacedTag()
		{
			Assert.Equal("", CommonFunc.GetFakeXmlNodeValue("00037598</ChmlNo>", "ChmlNo"));
			Assert.Equal("", CommonFunc.GetFakeXmlNodeValue("<ChmlNo>00037598", "ChmlNo"));
			Assert.Equal("", CommonFunc.GetFakeXmlNodeValue("x", "ChmlNo"));
			// A value needs an opening tag followed later by its closing tag; a closing tag before
			// the first opening one is passed over, so here the result is 7.
			Assert.Equal("7", CommonFunc.GetFakeXmlNodeValue("</ChmlNo><ChmlNo>7</ChmlNo>", "ChmlNo"));
		}

		[Fact]
		public void RepInvdChar_DoublesQuotes()
		{
			Assert.Equal("O''Brien''s", CommonFunc.RepInvdChar("O'Brien's"));
			// Null passes through as null rather than becoming an empty string.
			Assert.Null(CommonFunc.RepInvdChar(null));
		}

		[Fact]
		public void MaxDecimal_IntAndDecLength()
		{
			// Three integer digits and two decimals give the largest such value, 999.99.
			Assert.Equal(999.99m, CommonFunc.MaxDecimal(3, 2));
		}

		[Fact]
		public void MaxDecimal_NoDecimalsOrTooLong()
		{
			Assert.Equal(999m, CommonFunc.MaxDecimal(3, 0));
			// With no decimals the result is a whole number; 40 integer digits exceed what decimal
			// can hold, so 0 comes back.
			Assert.Equal(0m, CommonFunc.MaxDecimal(40, 2));
		}

		[Fact]
		public void Str2FixNotation_Scientific_ToFixed()
		{
			// The exponent moves the point 14 places, so 1.3422456 becomes 134224560000000, with
			// no trailing decimal zeros added.
			Assert.Equal("134224560000000", CommonFunc.Str2FixNotation("1.3422456e14", 2));
		}

		[Fact]
		public void Str2FixNotation_MantissaAndExponentRules()
		{
			// A lone sign or an empty mantissa counts as 1, so -e3 gives -1000 and E2 gives 100. A
			// non-numeric mantissa or exponent returns the input unchanged. So does input with no
			// exponent or a negative decimal count.
			Assert.Equal("-1000", CommonFunc.Str2FixNotation("-e3", 2));
			Assert.Equal("1000", CommonFunc.Str2FixNotation("+E3", 2));
			Assert.Equal("100", CommonFunc.Str2FixNotation("E2", 2));
			Assert.Equal("x1e3", CommonFunc.Str2FixNotation("x1e3", 2));
			Assert.Equal("1ex", CommonFunc.Str2FixNotation("1ex", 2));
			Assert.Equal("12.50", CommonFunc.Str2FixNotation("12.50", 2));
			Assert.Equal("1e2", CommonFunc.Str2FixNotation("1e2", -1));
		}

		[Fact]
		public void Str2FixNotation_RoundsAndTrims()
		{
			// 0.125 rounded to two places gives 0.13, so midpoints round up rather than to even;
			// 0.015 at zero places gives 0.
			Assert.Equal("0.13", CommonFunc.Str2FixNotation("1.25e-1", 2));
			Assert.Equal("134224560000000", CommonFunc.Str2FixNotation("1.3422456e14", 0));
			Assert.Equal("0", CommonFunc.Str2FixNotation("1.5e-2", 0));
		}

		[Fact]
		public void GetStringByLen_CountsGb18030Bytes()
		{
			// Length counts GB18030 bytes: a and b take one each and 北 takes two, so 4 bytes stop
			// before 京; a limit beyond the string returns it whole.
			Assert.Equal("ab北", CommonFunc.GetStringByLen("ab北京", 4));
			Assert.Equal("ab", CommonFunc.GetStringByLen("ab", 30));
		}

		[Fact]
		public void ConvertEntCode2Name_Merchant()
		{
			// A known enterprise code resolves to its full registered name.
			Assert.Equal("北京示例保税仓储有限公司", CommonFunc.ConvertEntCode2Name("1101910001"));
		}

		[Fact]
		public void Switch_Control_EditableOrReadOnly()
		{
			using (TextBox box = new TextBox())
			{
				// Disabling makes the box read-only, drops it from the tab order and paints it in
				// the control colour; enabling restores the window colour.
				CommonFunc.Switch_Control(box, false);
				Assert.True(box.ReadOnly);
				Assert.False(box.TabStop);
				Assert.Equal(SystemColors.Control, box.BackColor);
				CommonFunc.Switch_Control(box, true);
				Assert.False(box.ReadOnly);
				Assert.True(box.TabStop);
				Assert.Equal(SystemColors.Window, box.BackColor);
			}
		}

		[Fact]
		public void View2Entity_CopiesBoxesToRow()
		{
			using (Form form = new Form())
			{
				DataRow row = HeadTable().Rows[0];
				// Boxes match columns by the text after txtDec_, upper-cased. Each box type
				// supplies its own property: Code as text, the scale Value as decimal and the date
				// Value as DateTime.
				form.Controls.Add(new scCodeTextBox { Name = "txtDec_bill_no", Code = "B2" });
				form.Controls.Add(new scScaleTextBox { Name = "txtDec_gross_wt", Value = "12.5" });
				form.Controls.Add(new scDateTextBox { Name = "txtDec_d_date", Value = "2024-03-05" });
				// WinForms reports a control as not visible while its form is hidden, and the copy
				// skips invisible boxes, so the form must be shown first.
				form.Show();
				CommonFunc.View2Entity(form.Controls, row);
				Assert.Equal("B2", row["BILL_NO"]);
				Assert.Equal(12.5m, row["GROSS_WT"]);
				Assert.Equal(new DateTime(2024, 3, 5), row["D_DATE"]);
			}
		}

		[Fact]
		public void View2Entity_BadTextAndSkippedBoxes()
		{
			using (Form form = new Form())
			{
				DataRow row = HeadTable().Rows[0];
				// Setting the date first shows that a bad date actively clears the cell to DBNull.
				row["D_DATE"] = new DateTime(2024, 3, 5);
				// Unparsable numbers and dates write DBNull and a plain TextBox is ignored. A
				// hidden box leaves its column alone, and a name with no matching column is
				// skipped.
				form.Controls.Add(new scTextBox { Name = "txtDec_gross_wt", Text = "abc" });
				form.Controls.Add(new scDateTextBox { Name = "txtDec_d_date", Value = "no date" });
				form.Controls.Add(new TextBox { Name = "txtDec_bill_no", Text = "plain" });
				form.Controls.Add(new scTextBox { Name = "txtDec_seq_no", Text = "hidden", Visible = false });
				form.Controls.Add(new scTextBox { Name = "txtDec_no_column", Text = "x" });
				form.Show();
				CommonFunc.View2Entity(form.Controls, row);
				Assert.Equal(DBNull.Value, row["GROSS_WT"]);
				Assert.Equal(DBNull.Value, row["D_DATE"]);
				Assert.Equal("B1", row["BILL_NO"]);
				Assert.Equal("A'1", row["SEQ_NO"]);
			}
		}

		[Fact]
		public void Entity2View_FillsBoxesAndToolTips()
		{
			using (Form form = new Form())
			using (ToolTip tip = new ToolTip())
			{
				scScaleTextBox weight = new scScaleTextBox { Name = "txtDec_gross_wt" };
				scDateTextBox date = new scDateTextBox { Name = "txtDec_d_date", Value = "old" };
				scTextBox missing = new scTextBox { Name = "txtDec_no_column", Text = "old" };
				scCodeTextBox hidden = new scCodeTextBox { Name = "txtDec_bill_no", Code = "old", Visible = false };
				form.Controls.AddRange(new Control[] { weight, date, missing, hidden });
				form.Show();
				CommonFunc.Entity2View(form.Controls, HeadTable().Rows[0], tip);
				// The decimal 3.25 is written to the scale box and also becomes its tooltip.
				Assert.Equal("3.25", weight.Value);
				Assert.Equal("3.25", tip.GetToolTip(weight));
				// A DBNull date clears the box and a box with no matching column is emptied too,
				// while the hidden box keeps its old code.
				Assert.Equal("", date.Value);
				Assert.Equal("", missing.Text);
				Assert.Equal("old", hidden.Code);
			}
		}

		[Fact]
		public void RegistryDefaults_WriteReadAndMissing()
		{
			// Both paths sit under HKEY_LOCAL_MACHINE, so the test needs write access there.
			const string decPath = @"Software\Renlera\报关行版\DEC";
			const string otherPath = @"Software\Renlera\报关行版\HelpersTest";
			try
			{
				// The writes run inside TestSupport.AnswerMessageBoxes, whose result must come
				// back empty.
				Assert.Empty(TestSupport.AnswerMessageBoxes(delegate
				{
					Assert.True(CommonFunc.SetDecKeyDefaultValue("HelpersTestValue", "v1"));
					Assert.True(CommonFunc.SetKeyDefaultValue("Port", otherPath, "v2"));
				}));
				// The one-argument read uses the same key that SetDecKeyDefaultValue writes to;
				// the two-argument read takes an explicit path.
				Assert.Equal("v1", CommonFunc.ReadDefaultValue("HelpersTestValue"));
				Assert.Equal("v2", CommonFunc.ReadDefaultValue(otherPath, "Port"));
			}
			finally
			{
				// Cleanup removes only the test value from the shared DEC key, but deletes the
				// whole test-only key.
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(decPath, true))
					if (key != null) key.DeleteValue("HelpersTestValue", false);
				Registry.LocalMachine.DeleteSubKeyTree(otherPath, false);
			}
			// Once removed, a missing value or key reads as an empty string.
			Assert.Equal("", CommonFunc.ReadDefaultValue("HelpersTestValue"));
			Assert.Equal("", CommonFunc.ReadDefaultValue(otherPath, "Port"));
		}

		[Fact]
		public void AddSign_WithAndWithoutToken()
		{
			// The key-file variable is saved so the finally block can put it back.
			string saved = Environment.GetEnvironmentVariable("RENLERA_IKEY_FILE");
			string keyFile = Path.GetTempFileName();
			try
			{
				File.WriteAllText(keyFile, "token-secret");
				Environment.SetEnvironmentVariable("RENLERA_IKEY_FILE", keyFile);
				string sign = string.Empty, errMsg;
				Assert.True(CommonFunc.AddSign("<DecHead/>", ref sign, out errMsg));
				Assert.Equal("", errMsg);
				// The expected signature is HMAC-SHA256 over the UTF-8 message, keyed with the
				// file's UTF-8 contents and encoded as Base64.
				using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes("token-secret")))
					Assert.Equal(Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes("<DecHead/>"))), sign);

				// With no key file configured, the call fails, reports an error and resets the
				// signature to empty.
				Environment.SetEnvironmentVariable("RENLERA_IKEY_FILE", null);
				Assert.False(CommonFunc.AddSign("<DecHead/>", ref sign, out errMsg));
				Assert.StartsWith("未插IKEY", errMsg);
				Assert.Equal("", sign);
			}
			finally
			{
				Environment.SetEnvironmentVariable("RENLERA_IKEY_FILE", saved);
				File.Delete(keyFile);
			}
		}
	}
}
