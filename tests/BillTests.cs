using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Renlera.DEC.UI.Tests
{
	/// <summary>
	/// Reference data of one test: a filing with two goods, and an approved import list of each
	/// family with 100 of G001 and 50 of G002 to draw on.
	/// </summary>
	class BillData : IDisposable
	{
		public const string Trade = "1101910001";
		static int count;
		public readonly string Tag, Ems, CopEms, Related, RelatedOri;
		readonly string keyFile = Path.GetTempFileName();
		readonly string oldKey = Environment.GetEnvironmentVariable("RENLERA_IKEY_FILE");

		public BillData()
		{
			Tag = (DateTime.Now.Ticks / 10000 % 100000000).ToString("D8") + (count++ % 10);
			Ems = "J" + Tag;
			CopEms = "C" + Tag;
			Related = "R" + Tag;
			RelatedOri = "Q" + Tag;
			TestSupport.Exec("INSERT INTO CUR_EMS3_HEAD VALUES (@p0, @p1, @p0, @p2, '示例')", Ems, CopEms, Trade);
			foreach (string g in new string[] { "G001", "G002" })
				TestSupport.Exec("INSERT INTO CUR_EMS3_ORG_IMG VALUES (@p0, @p1, @p2, '8471800000', '零件', 'PART', 'M1', '007', '007', NULL)", CopEms, Trade, g);
			TestSupport.Exec("INSERT IGNORE INTO PARA_COMPLEX VALUES ('8471800000', '007', NULL)");
			foreach (string family in new string[] { "BJBILL", "BJORIBILL" })
			{
				string listNo = family == "BJBILL" ? Related : RelatedOri;
				TestSupport.Exec("INSERT INTO CUR_DEC_" + family + "_HEAD (LIST_NO, EMS_LIST_NO, EMS_NO, TRADE_CO, I_E_MARK) VALUES (@p0, @p1, @p2, @p3, 'I')", listNo, "E" + listNo, Ems, Trade);
				TestSupport.Exec("INSERT INTO CUR_DEC_" + family + "_LIST (LIST_NO, LIST_G_NO, EMS_NO, COP_G_NO, G_NAME, QTY, NOTE_NUM, CURR) VALUES (@p0, 1, @p1, 'G001', '零件', 100, 0, '502'), (@p0, 2, @p1, 'G002', '零件', 50, 0, '502')", listNo, Ems);
			}
			File.WriteAllText(keyFile, "secret");
			Environment.SetEnvironmentVariable("RENLERA_IKEY_FILE", keyFile);
		}

		public decimal NoteNum(string family, int gNo)
		{
			return Convert.ToDecimal(TestSupport.Scalar("SELECT NOTE_NUM FROM CUR_DEC_" + family + "_LIST WHERE LIST_NO = @p0 AND LIST_G_NO = @p1",
				family == "BJBILL" ? Related : RelatedOri, gNo));
		}

		/// <summary>A bill of a kind (A, C, E) bound to panels that hold the checks' labels.</summary>
		public BscBill NewBill(string kind, string ieFlag)
		{
			BscBill bill = kind == "A" ? (BscBill)new DecBJOriEmsBill(ieFlag, Trade, "示例", "op1")
				: kind == "C" ? (BscBill)new DecBJEmsBill(ieFlag, Trade, "示例", "op1")
				: new DecBJJGEmsBill(ieFlag, Trade, "示例", "op1");
			bill.headControl = new BscHead();
			foreach (string field in HeadFields)
				bill.headControl.Controls.Add(new Label { Name = "lblH_" + field, Text = field });
			bill.listControl = new BscList();
			foreach (string field in ListFields)
				bill.listControl.Controls.Add(new Label { Name = "lblL_" + field, Text = field });
			bill.ListNo = "";
			return bill;
		}

		static readonly string[] HeadFields = { "EMS_NO", "TRADE_CO", "TRADE_NAME", "AGENT_CODE", "AGENT_NAME", "OWNER_CODE", "OWNER_NAME",
			"I_E_PORT", "MASTER_CUSTOMS", "WAREHOUSE_INOUT_MODE", "BILL_NO", "SUBBILL_NO", "INVOICE_NO", "TRAF_MODE", "TRADE_MODE", "TRANS_MODE", "I_E_MARK" };
		static readonly string[] ListFields = { "COP_G_NO", "CODE_T", "G_NAME", "G_ENG_NAME", "UNIT", "UNIT_1", "QTY", "COUNTRY_CODE", "DEC_TOTAL",
			"DEC_PRICE", "CURR", "DUTY_MODE", "USE_TYPE", "RELATED_LIST_NO", "INVOICE_NO", "NOTE_1", "EM_G_NO" };

		/// <summary>Fills a good head and two items that draw 30 and 20 of G001 from the related list.</summary>
		public void Fill(BscBill bill, string kind)
		{
			DataRow head = bill.HeadRow;
			foreach (string field in HeadFields)
				head[field] = "X";
			head["EMS_NO"] = Ems;
			head["TRADE_CO"] = Trade;
			head["AGENT_CODE"] = "1101910002";
			head["WAREHOUSE_INOUT_MODE"] = "202";
			head["MASTER_CUSTOMS"] = "0101";
			bill.EmsNo = Ems;
			bill.InoutMode = "202";
			bill.Custom_Master = "0101";
			string related = kind == "A" && bill.IeFlag != "E" ? RelatedOri : Related;
			for (int i = 1; i <= 2; i++)
			{
				DataRow item = bill.ListTable.NewRow();
				item["LIST_G_NO"] = i;
				item["COP_G_NO"] = "G001";
				item["CODE_T"] = "84718000";
				item["CODE_S"] = "00";
				item["G_NAME"] = "零件";
				item["G_ENG_NAME"] = "PART";
				item["G_MODEL"] = "M1";
				item["UNIT"] = "007";
				item["UNIT_1"] = "007";
				item["QTY"] = i == 1 ? 30 : 20;
				item["COUNTRY_CODE"] = "502";
				item["DEC_PRICE"] = 2;
				item["DEC_TOTAL"] = i == 1 ? 60 : 40;
				item["CURR"] = "502";
				item["DUTY_MODE"] = "3";
				item["USE_TYPE"] = "1";
				item["RELATED_LIST_NO"] = related;
				item["EXTEND_NUMBER1"] = 1;
				item["EM_G_NO"] = i;
				item["INVOICE_NO"] = "INV1";
				item["NOTE_1"] = "0";
				bill.ListTable.Rows.Add(item);
			}
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("RENLERA_IKEY_FILE", oldKey);
			File.Delete(keyFile);
		}
	}

	public class BillTests
	{
		static string Family(string kind, string ieFlag)
		{
			return kind == "A" && ieFlag != "E" ? "BJORIBILL" : "BJBILL";
		}

		static BscBill SavedBill(BillData data, string kind, string ieFlag, string operation, string status)
		{
			BscBill bill = data.NewBill(kind, ieFlag);
			data.Fill(bill, kind);
			string errMsg;
			Assert.True(bill.Save(operation, status, out errMsg), errMsg);
			return bill;
		}

		[Theory]
		[InlineData("A", "I")]
		[InlineData("A", "E")]
		[InlineData("C", "E")]
		[InlineData("E", "E")]
		public void NewSaveOpenAndCopy(string kind, string ieFlag)
		{
			using (BillData data = new BillData())
			{
				BscBill bill = data.NewBill(kind, ieFlag);
				Assert.Single(bill.DataSource.Tables["STATUS"].Rows);
				Assert.Single(bill.DataSource.Tables["HEAD"].Rows);
				data.Fill(bill, kind);
				string errMsg;
				Assert.True(bill.Save("S", "0", out errMsg), errMsg);
				string listNo = bill.ListNo;
				Assert.Equal(50m, data.NoteNum(Family(kind, ieFlag), 1));

				// A second save rewrites the rows and moves NOTE_NUM with the new quantity.
				bill.ListTable.Rows[1]["QTY"] = 25;
				Assert.True(bill.Save("S", "0", out errMsg), errMsg);
				Assert.Equal(listNo, bill.ListNo);
				Assert.Equal(55m, data.NoteNum(Family(kind, ieFlag), 1));

				BscBill opened = data.NewBill(kind, ieFlag);
				opened.ListNo = listNo;
				Assert.Equal(data.Ems, opened.HeadRow["EMS_NO"]);
				Assert.Equal(new[] { 30m, 25m }, new[] { opened.ListTable.Rows[0]["QTY"], opened.ListTable.Rows[1]["QTY"] }.Select(q => (decimal)q));
				Assert.Equal("0", opened.Status);

				opened.ClearDataForCopy();
				Assert.True(opened.Save("S", "0", out errMsg), errMsg);
				Assert.NotEqual(listNo, opened.ListNo);
				Assert.Equal(110m, data.NoteNum(Family(kind, ieFlag), 1));
				Exception e = Assert.Throws<Exception>(() => opened.ListNo = "nope");
				Assert.Equal("索引错误，无法查找所需数据", e.Message);
			}
		}

		[Theory]
		[InlineData("A", "I", "表头:EMS_NO不能为空", "可入库数量(70)")]
		[InlineData("A", "E", "表头:EMS_NO不能为空", "可出库数量(70)")]
		[InlineData("C", "E", "表头EMS_NO不能为空", "第2项商品的申报数量大于可出库数量")]
		[InlineData("E", "E", "表头EMS_NO不能为空", "第2项商品的申报数量大于可出库数量")]
		public void Declare(string kind, string ieFlag, string headMessage, string stockMessage)
		{
			using (BillData data = new BillData())
			{
				BscBill bill = data.NewBill(kind, ieFlag);
				data.Fill(bill, kind);
				bill.HeadRow["EMS_NO"] = "";
				bill.ListTable.Rows[1]["QTY"] = 90;
				string errMsg;
				Assert.False(bill.Save("U", "1", out errMsg));
				Assert.Contains(headMessage, errMsg);
				Assert.Contains(stockMessage, errMsg);

				bill.HeadRow["EMS_NO"] = data.Ems;
				bill.ListTable.Rows[1]["QTY"] = 20;
				Assert.True(bill.Save("U", "1", out errMsg), errMsg);
				string family = kind == "A" ? "BJORIBILL" : "BJBILL";
				Assert.Equal("A", TestSupport.Scalar("SELECT OPER_TYPE FROM DEC_" + family + "_SIGN WHERE LIST_NO = @p0", bill.ListNo));
				Assert.NotNull(TestSupport.Scalar("SELECT SIGN FROM DEC_" + family + "_SIGN WHERE LIST_NO = @p0", bill.ListNo));
				Assert.Equal("1", TestSupport.Scalar("SELECT STATUS FROM DEC_" + family + "_STATUS WHERE LIST_NO = @p0", bill.ListNo));
			}
		}
	}
}
