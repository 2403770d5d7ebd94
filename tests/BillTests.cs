/*
 * Integration tests of the three bill classes against the database, through TestSupport. Each test
 * builds a BillData, which inserts a filing with goods G001 and G002 and an approved import list
 * in each table family holding 100 and 50 of them with NOTE_NUM at 0. It also points
 * RENLERA_IKEY_FILE at a temporary key file until Dispose. The tests follow NOTE_NUM on related
 * item 1 to see how saving, re-saving, copying, deleting and the SQL builders take and return
 * stock. Family gives the related table family: kind A with import uses BJORIBILL, and every other
 * case uses BJBILL.
 */
using System;
using System.Collections;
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
		/// <summary>
		/// Shared by all instances, so BillData objects made in the same millisecond still get
		/// different tags.
		/// </summary>
		static int count;
		public readonly string Tag, Ems, CopEms, Related, RelatedOri;
		readonly string keyFile = Path.GetTempFileName();
		/// <summary>
		/// Captured when the object is built, before the constructor overwrites the variable, so
		/// Dispose can put the old value back.
		/// </summary>
		readonly string oldKey = Environment.GetEnvironmentVariable("RENLERA_IKEY_FILE");

		public BillData()
		{
			// Ticks / 10000 is milliseconds; the last 8 digits are zero-padded and one counter
			// digit is appended, giving a 9-character tag such as "123456780" followed by the
			// counter's next digit.
			Tag = (DateTime.Now.Ticks / 10000 % 100000000).ToString("D8") + (count++ % 10);
			// The different prefixes keep the filing, company filing and related list numbers of
			// one tag apart.
			Ems = "J" + Tag;
			CopEms = "C" + Tag;
			Related = "R" + Tag;
			RelatedOri = "Q" + Tag;
			TestSupport.Exec("INSERT INTO CUR_EMS3_HEAD VALUES (@p0, @p1, @p0, @p2, '示例')", Ems, CopEms, Trade);
			foreach (string g in new string[] { "G001", "G002" })
				TestSupport.Exec("INSERT INTO CUR_EMS3_ORG_IMG VALUES (@p0, @p1, @p2, '8471800000', '零件', 'PART', 'M1', '007', '007', NULL)", CopEms, Trade, g);
			// INSERT IGNORE lets the shared parameter row already exist from an earlier run.
			TestSupport.Exec("INSERT IGNORE INTO PARA_COMPLEX VALUES ('8471800000', '007', NULL)");
			foreach (string family in new string[] { "BJBILL", "BJORIBILL" })
			{
				// Both related lists get the same two items, so every kind and I/E finds the same
				// stock in its own family.
				string listNo = family == "BJBILL" ? Related : RelatedOri;
				TestSupport.Exec("INSERT INTO CUR_DEC_" + family + "_HEAD (LIST_NO, EMS_LIST_NO, EMS_NO, TRADE_CO, I_E_MARK) VALUES (@p0, @p1, @p2, @p3, 'I')", listNo, "E" + listNo, Ems, Trade);
				TestSupport.Exec("INSERT INTO CUR_DEC_" + family + "_LIST (LIST_NO, LIST_G_NO, EMS_NO, COP_G_NO, G_NAME, QTY, NOTE_NUM, CURR) VALUES (@p0, 1, @p1, 'G001', '零件', 100, 0, '502'), (@p0, 2, @p1, 'G002', '零件', 50, 0, '502')", listNo, Ems);
			}
			// The environment variable is set only after the key file exists.
			File.WriteAllText(keyFile, "secret");
			Environment.SetEnvironmentVariable("RENLERA_IKEY_FILE", keyFile);
		}

		public decimal NoteNum(string family, int gNo)
		{
			// Item gNo is read from the related list of the given family, Related for BJBILL and
			// RelatedOri for BJORIBILL.
			return Convert.ToDecimal(TestSupport.Scalar("SELECT NOTE_NUM FROM CUR_DEC_" + family + "_LIST WHERE LIST_NO = @p0 AND LIST_G_NO = @p1",
				family == "BJBILL" ? Related : RelatedOri, gNo));
		}

		/// <summary>A bill of a kind (A, C, E) bound to panels that hold the checks' labels.</summary>
		public BscBill NewBill(string kind, string ieFlag)
		{
			// Uses the same kind-to-class mapping as the example form: A, C, and anything else.
			BscBill bill = kind == "A" ? (BscBill)new DecBJOriEmsBill(ieFlag, Trade, "示例", "op1")
				: kind == "C" ? (BscBill)new DecBJEmsBill(ieFlag, Trade, "示例", "op1")
				: new DecBJJGEmsBill(ieFlag, Trade, "示例", "op1");
			bill.headControl = new BscHead();
			foreach (string field in HeadFields)
				bill.headControl.Controls.Add(new Label { Name = "lblH_" + field, Text = field });
			bill.listControl = new BscList();
			foreach (string field in ListFields)
				bill.listControl.Controls.Add(new Label { Name = "lblL_" + field, Text = field });
			// The empty number loads a blank bill with one STATUS row and one HEAD row.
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
			// Every head field is first set to "X" so no field is empty, and the fields that
			// checks and lookups use are then given real values.
			foreach (string field in HeadFields)
				head[field] = "X";
			head["EMS_NO"] = Ems;
			head["TRADE_CO"] = Trade;
			head["AGENT_CODE"] = "1101910002";
			head["WAREHOUSE_INOUT_MODE"] = "202";
			head["MASTER_CUSTOMS"] = "0101";
			// The properties mirror the head values, as the form's save does.
			bill.EmsNo = Ems;
			bill.InoutMode = "202";
			bill.Custom_Master = "0101";
			// This follows the same rule as Family: only kind A with import draws from the
			// BJORIBILL list.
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
				// Both items point at related item 1 through EXTEND_NUMBER1, so a save draws 30 +
				// 20 = 50 from it; DEC_TOTAL is QTY times the price of 2.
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
			// Rows inserted in the database are left behind; the unique tag keeps them apart from
			// later tests.
			Environment.SetEnvironmentVariable("RENLERA_IKEY_FILE", oldKey);
			File.Delete(keyFile);
		}
	}

	public class BillTests
	{
		static string Family(string kind, string ieFlag)
		{
			// For example ("A", "I") gives BJORIBILL, while ("A", "E") and every C or E kind give
			// BJBILL.
			return kind == "A" && ieFlag != "E" ? "BJORIBILL" : "BJBILL";
		}

		static BscBill SavedBill(BillData data, string kind, string ieFlag, string operation, string status)
		{
			BscBill bill = data.NewBill(kind, ieFlag);
			data.Fill(bill, kind);
			string errMsg;
			// A failed save fails the test with the bill's own error text.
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
				// The first save draws 30 + 20 = 50 from related item 1.
				Assert.Equal(50m, data.NoteNum(Family(kind, ieFlag), 1));

				// A second save rewrites the rows and moves NOTE_NUM with the new quantity.
				bill.ListTable.Rows[1]["QTY"] = 25;
				Assert.True(bill.Save("S", "0", out errMsg), errMsg);
				Assert.Equal(listNo, bill.ListNo);
				// The re-save gives back the old 50 and takes 30 + 25, which leaves 55.
				Assert.Equal(55m, data.NoteNum(Family(kind, ieFlag), 1));

				// A save that the database refuses (two items numbered 1) leaves NOTE_NUM as it was.
				bill.ListTable.Rows[1]["LIST_G_NO"] = 1;
				Assert.False(bill.Save("S", "0", out errMsg));
				Assert.Equal(55m, data.NoteNum(Family(kind, ieFlag), 1));

				// A second bill opened by number sees the stored rows, 30 and 25, not the refused
				// pair with the duplicate item number.
				BscBill opened = data.NewBill(kind, ieFlag);
				opened.ListNo = listNo;
				Assert.Equal(data.Ems, opened.HeadRow["EMS_NO"]);
				Assert.Equal(new[] { 30m, 25m }, new[] { opened.ListTable.Rows[0]["QTY"], opened.ListTable.Rows[1]["QTY"] }.Select(q => (decimal)q));
				Assert.Equal("0", opened.Status);

				opened.ClearDataForCopy();
				Assert.True(opened.Save("S", "0", out errMsg), errMsg);
				Assert.NotEqual(listNo, opened.ListNo);
				// The copy is saved under a new number and draws its own 55, so 55 + 55 = 110.
				Assert.Equal(110m, data.NoteNum(Family(kind, ieFlag), 1));
				// An unknown number throws instead of giving a blank bill.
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
				// Item 2 is set to 90 against a related item of 100, of which item 1 already takes
				// 30, leaving 70; that 70 is the figure the kind A messages quote.
				bill.ListTable.Rows[1]["QTY"] = 90;
				string errMsg;
				Assert.False(bill.Save("U", "1", out errMsg));
				// The head error and the stock error arrive together in one message, so checks go
				// on after the first failure.
				Assert.Contains(headMessage, errMsg);
				Assert.Contains(stockMessage, errMsg);

				bill.HeadRow["EMS_NO"] = data.Ems;
				bill.ListTable.Rows[1]["QTY"] = 20;
				// An item with no related item number is checked, not thrown on.
				bill.ListTable.Rows[0]["EXTEND_NUMBER1"] = DBNull.Value;
				Assert.False(bill.Save("U", "1", out errMsg));
				Assert.Contains("第1项商品的申报数量", errMsg);
				bill.ListTable.Rows[0]["EXTEND_NUMBER1"] = 1;
				Assert.True(bill.Save("U", "1", out errMsg), errMsg);
				// The bill's own tables follow the kind alone (kind A always uses BJORIBILL),
				// unlike Family, which picks the related table.
				string family = kind == "A" ? "BJORIBILL" : "BJBILL";
				// A declaration also writes a sign row with operation type "A" and a non-null
				// sign, and sets the status row to "1".
				Assert.Equal("A", TestSupport.Scalar("SELECT OPER_TYPE FROM DEC_" + family + "_SIGN WHERE LIST_NO = @p0", bill.ListNo));
				Assert.NotNull(TestSupport.Scalar("SELECT SIGN FROM DEC_" + family + "_SIGN WHERE LIST_NO = @p0", bill.ListNo));
				Assert.Equal("1", TestSupport.Scalar("SELECT STATUS FROM DEC_" + family + "_STATUS WHERE LIST_NO = @p0", bill.ListNo));
			}
		}

		[Theory]
		[InlineData("A", "I")]
		[InlineData("C", "E")]
		[InlineData("E", "E")]
		public void DeleteGivesStockBack(string kind, string ieFlag)
		{
			using (BillData data = new BillData())
			{
				BscBill bill = SavedBill(data, kind, ieFlag, "S", "0");
				Assert.Equal(50m, data.NoteNum(Family(kind, ieFlag), 1));
				// A delete that the database refuses leaves NOTE_NUM as it was.
				string head = "DEC_" + (kind == "A" ? "BJORIBILL" : "BJBILL") + "_HEAD";
				// The MySQL trigger makes every delete on the head table fail, which is the
				// refused delete of the comment above.
				TestSupport.Exec("CREATE TRIGGER refuse_delete BEFORE DELETE ON " + head + " FOR EACH ROW SIGNAL SQLSTATE '45000'");
				try
				{
					bool deleted = true;
					// Exactly one message box appears when the refused delete returns false.
					Assert.Single(TestSupport.AnswerMessageBoxes(() => deleted = bill.DeleteCurrentBill()));
					Assert.False(deleted);
				}
				finally
				{
					// The trigger is dropped in finally, so a failed assertion cannot leave
					// deletes blocked for later tests.
					TestSupport.Exec("DROP TRIGGER refuse_delete");
				}
				Assert.Equal(50m, data.NoteNum(Family(kind, ieFlag), 1));
				Assert.True(bill.DeleteCurrentBill());
				// A successful delete returns the 50 the bill drew, leaving NOTE_NUM at 0, and
				// removes the status, head and item rows.
				Assert.Equal(0m, data.NoteNum(Family(kind, ieFlag), 1));
				foreach (string member in new string[] { "STATUS", "HEAD", "LIST" })
					Assert.Equal(0L, Convert.ToInt64(TestSupport.Scalar("SELECT COUNT(*) FROM DEC_" + (kind == "A" ? "BJORIBILL" : "BJBILL") + "_" + member + " WHERE LIST_NO = @p0", bill.ListNo)));
			}
		}

		[Theory]
		[InlineData("A", "I", "该项商品可入库数量为零（其他未审核通过的清单占用）")]
		[InlineData("C", "E", "该项商品可出库数量为零(其他未审核通过的清单占用)")]
		[InlineData("E", "E", "该项商品可出库数量为零（其他未审核通过的清单占用）")]
		public void RelatedStock(string kind, string ieFlag, string noneLeft)
		{
			using (BillData data = new BillData())
			{
				BscBill bill = SavedBill(data, kind, ieFlag, "S", "0");
				// Another bill draws 10 more of the item.
				TestSupport.Exec("UPDATE CUR_DEC_" + Family(kind, ieFlag) + "_LIST SET NOTE_NUM = NOTE_NUM + 10 WHERE LIST_G_NO = 1 AND LIST_NO IN (@p0, @p1)", data.Related, data.RelatedOri);
				string errMsg;
				DataTable related = bill.CallEmsByCOP_G_NO_Handler(data.Ems, "G001", BillData.Trade, "202", out errMsg);
				Assert.Equal("", errMsg);
				Assert.Single(related.Rows);
				Assert.Equal("1", related.Rows[0]["LIST_G_NO"].ToString());
				// Of the 100 on item 1, 60 are drawn, so 40 remain; G002 is not asked for and does
				// not appear.
				Assert.Equal(40.0, Convert.ToDouble(related.Rows[0]["STOCK_AMOUNT"]));

				// This unsaved edit raises the bill's G001 total from the saved 50 to 30 + 60 =
				// 90, 40 more than saved and exactly what was left. The result is an empty table
				// with the no-stock message rather than an exception.
				bill.ListTable.Rows[1]["QTY"] = 60;
				related = bill.CallEmsByCOP_G_NO_Handler(data.Ems, "G001", BillData.Trade, "202", out errMsg);
				Assert.Empty(related.Rows);
				Assert.Equal(noneLeft, errMsg);
			}
		}

		[Theory]
		[InlineData("A", "I")]
		[InlineData("C", "E")]
		[InlineData("E", "E")]
		public void StatusGuards(string kind, string ieFlag)
		{
			using (BillData data = new BillData())
			{
				BscBill bill = data.NewBill(kind, ieFlag);
				// A blank bill and a draft both pass the checks; only the declared status makes
				// them fail.
				Assert.True(bill.CheckBillSavedStatus());
				data.Fill(bill, kind);
				string errMsg;
				Assert.True(bill.Save("S", "0", out errMsg), errMsg);
				Assert.True(bill.CheckBillSavedStatus());
				Assert.True(CheckMod(bill));
				Assert.True(bill.Save("U", "1", out errMsg), errMsg);

				bool saved = true, mod = true;
				// Each failing check shows its own message box, so the same text is expected
				// twice.
				var texts = TestSupport.AnswerMessageBoxes(() => { saved = bill.CheckBillSavedStatus(); mod = CheckMod(bill); });
				Assert.False(saved);
				Assert.False(mod);
				Assert.Equal(new[] { "当前清单所处状态为[已申报]，不许操作！", "当前清单所处状态为[已申报]，不许操作！" }, texts);
			}
		}

		static bool CheckMod(BscBill bill)
		{
			// Each bill class names its modify check differently; anything that is neither of the
			// first two classes is cast to DecBJJGEmsBill.
			if (bill is DecBJOriEmsBill)
				return ((DecBJOriEmsBill)bill).CheckModOriBillSavedStatus();
			if (bill is DecBJEmsBill)
				return ((DecBJEmsBill)bill).CheckModBillSavedStatus();
			return ((DecBJJGEmsBill)bill).CheckModBillSavedStatus();
		}

		[Fact]
		public void FilingLookups()
		{
			using (BillData data = new BillData())
			{
				Assert.Equal(data.CopEms, BscBill.FetchEmsHeadData(data.Ems)["COP_EMS_NO"]);
				// A number built from the tag plus "9" was never inserted, so the lookup returns
				// null rather than throwing.
				Assert.Null(BscBill.FetchEmsHeadData("J" + data.Tag + "9"));

				BscBill bill = SavedBill(data, "C", "E", "S", "0");
				string errMsg;
				Assert.Equal("PART", bill.GetEmsGoodsRef("G002", BillData.Trade, out errMsg)["G_ENG_NAME"]);
				Assert.Null(errMsg);
				// For goods that were never filed, the method returns null and explains why in
				// errMsg; a found row leaves errMsg null.
				Assert.Null(bill.GetEmsGoodsRef("G009", BillData.Trade, out errMsg));
				Assert.Equal("该商品未在账册备案", errMsg);

				string listNo, ieFlag, listType;
				Assert.True(bill.IsEmsListNoExist(bill.ListNo, out listNo, out ieFlag, out listType));
				// For the saved C/E bill, the lookup returns its own number, the I/E flag and the
				// kind letter as list type.
				Assert.Equal(new[] { bill.ListNo, "E", "C" }, new[] { listNo, ieFlag, listType });
				Assert.False(bill.IsEmsListNoExist("none", out listNo, out ieFlag, out listType));

				Assert.Equal(2, ((DecBJEmsBill)bill).GetRelatedRefData().Rows.Count);
				BscBill processing = data.NewBill("E", "E");
				data.Fill(processing, "E");
				// The processing bill is filled but never saved, and still finds both related
				// items.
				Assert.Equal(2, ((DecBJJGEmsBill)processing).GetRelatedRefData().Rows.Count);
			}
		}

		[Theory]
		[InlineData("A", "I")]
		[InlineData("C", "E")]
		public void SqlBuilders(string kind, string ieFlag)
		{
			using (BillData data = new BillData())
			{
				BscBill bill = SavedBill(data, kind, ieFlag, "S", "0");
				ArrayList sql = new ArrayList();
				// Builds the statements that give back the stock of the whole saved bill; running
				// them brings NOTE_NUM from 50 to 0.
				bill.AddSubtractQtySQL(bill.ListTableName, "cur_dec_bjbill_list", bill.ListNo, ref sql);
				DecBJClientProxy.ExecuteSqlForWriteBscBill(new ArrayList(), sql, new Hashtable(), "");
				Assert.Equal(0m, data.NoteNum(Family(kind, ieFlag), 1));
				sql.Clear();
				// Only row 0's quantity, 30, is taken again.
				bill.AddPlusQtySql("cur_dec_bjbill_list", bill.ListTable.Rows[0], ref sql);
				DecBJClientProxy.ExecuteSqlForWriteBscBill(new ArrayList(), sql, new Hashtable(), "");
				Assert.Equal(30m, data.NoteNum(Family(kind, ieFlag), 1));

				// The head and an item again under another number, once by each builder.
				string copy = "T" + data.Tag;
				// The head and the first item in view order are moved to a fresh number, and NOTE
				// is given a value containing a single quote.
				bill.HeadRow["LIST_NO"] = copy;
				bill.HeadRow["NOTE"] = "O'Neil";
				bill.ListTable.DefaultView[0].Row["LIST_NO"] = copy;
				bill.FormInsertSQL(bill.DataSource, bill.HeadTableName, "HEAD", 0);
				sql.Clear();
				sql.Add(bill.FormInsertCommand(bill.DataSource, bill.ListTableName, "LIST", 0));
				DecBJClientProxy.ExecuteSqlForWriteBscBill(new ArrayList(), sql, new Hashtable(), "");
				Assert.Equal("O'Neil", TestSupport.Scalar("SELECT NOTE FROM " + bill.HeadTableName + " WHERE LIST_NO = @p0", copy));
				Assert.Equal(bill.HeadRow["INPUT_DATE"].ToString(), TestSupport.Scalar("SELECT INPUT_DATE FROM " + bill.HeadTableName + " WHERE LIST_NO = @p0", copy).ToString());
				// After both builders, the new head keeps the quoted NOTE unchanged, INPUT_DATE
				// reads back with the same text, an unset LIST_DECLARE_DATE is not stored as a
				// date, and the item keeps QTY 30.
				Assert.Null(TestSupport.Scalar("SELECT LIST_DECLARE_DATE FROM " + bill.HeadTableName + " WHERE LIST_NO = @p0", copy) as DateTime?);
				Assert.Equal(30.0, TestSupport.Scalar("SELECT QTY FROM " + bill.ListTableName + " WHERE LIST_NO = @p0", copy));
			}
		}

		[Fact]
		public void InfoCache()
		{
			using (BillData data = new BillData())
			{
				string customs = "C" + data.Tag;
				TestSupport.Exec("INSERT INTO PARA_CUSTOMS VALUES (@p0, '0100', '0101')", customs);
				// The first calls read the database and fill the cache.
				Assert.Equal(data.CopEms, DecBJInfoCache.GetCOP_EMS_NO(data.Ems));
				Assert.Equal(new[] { "0100", "0101" }, (string[])DecBJInfoCache.GetCUSTOMS_INFO(customs));

				TestSupport.Exec("UPDATE CUR_EMS3_HEAD SET COP_EMS_NO = 'changed' WHERE EMS_NO = @p0", data.Ems);
				TestSupport.Exec("DELETE FROM PARA_CUSTOMS WHERE CUSTOMS_CODE = @p0", customs);
				// The filing and customs rows were changed or deleted, yet the same answers come
				// back, so both values are served from the cache after the first call.
				Assert.Equal(data.CopEms, DecBJInfoCache.GetCOP_EMS_NO(data.Ems));
				Assert.Equal(new[] { "0100", "0101" }, (string[])DecBJInfoCache.GetCUSTOMS_INFO(customs));
				// A code that was never found throws an exception whose message starts with the
				// customs failure text.
				Exception e = Assert.Throws<Exception>(() => DecBJInfoCache.GetCUSTOMS_INFO(customs + "9"));
				Assert.StartsWith("获取海关信息失败", e.Message);
			}
		}
	}
}
