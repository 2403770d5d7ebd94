/*
 * Prints one saved bill of each kind through a PDF printer and checks the text of the resulting
 * file. Check inserts status, head and 60 list rows, then calls Print. It then polls the printer's
 * output folder for a fresh PDF containing the list number, whose text PdfText extracts with
 * pdftotext. The inserted rows are deleted in finally whatever the outcome.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Renlera.DEC.UI.Tests
{
	public class PrintTests
	{
		/// <summary>
		/// Output directory of the PDF print queue, polled for new files.
		/// </summary>
		const string Out = "/var/spool/cups-pdf/out";

		[Fact]
		public void PrintsSavedBillOfEachKindToPdf()
		{
			// A time-based stamp plus a distinct letter per bill keeps list numbers unique, which
			// matters because two bill kinds share the DEC_BJBILL_ tables.
			string stamp = "P" + DateTime.Now.ToString("yyMMddHHmmss");
			Check(new DecBJOriEmsBill("I", "1101910001", "name", "op"), "DEC_BJORIBILL_", stamp + "A");
			Check(new DecBJEmsBill("I", "1101910001", "name", "op"), "DEC_BJBILL_", stamp + "C");
			Check(new DecBJJGEmsBill("I", "1101910001", "name", "op"), "DEC_BJBILL_", stamp + "E");
		}

		// Saves a bill of 60 items (two pages), prints it as a caller would and reads the PDF's text.
		static void Check(BscBill bill, string prefix, string listNo)
		{
			try
			{
				TestSupport.Exec("INSERT INTO " + prefix + "STATUS (LIST_NO, STATUS) VALUES (@p0, '0')", listNo);
				TestSupport.Exec("INSERT INTO " + prefix + "HEAD (LIST_NO, EMS_LIST_NO, EMS_NO, TRADE_CO, TRADE_NAME, I_E_MARK, INPUT_DATE)"
					+ " VALUES (@p0, @p1, 'B11019000001', '1101910001', '北京测试贸易有限公司', 'I', NOW())", listNo, "ENT" + listNo);
				// The seq_1_to_60 table supplies items 1 to 60, enough to spill onto a second
				// page.
				TestSupport.Exec("INSERT INTO " + prefix + "LIST (LIST_NO, LIST_G_NO, COP_G_NO, G_NAME, G_MODEL, QTY, UNIT, DEC_PRICE, DEC_TOTAL, CURR)"
					+ " SELECT @p0, seq, CONCAT('G', seq), CONCAT('铜线', seq), '直径2毫米', 10, '035', 1.5, 123456.78, '142' FROM seq_1_to_60", listNo);
				DateTime start = DateTime.Now;
				bill.ListNo = listNo;
				bill.Print();

				string text = null;
				// Polls every 500 ms for up to 120 rounds, about a minute. Only PDFs written since
				// one second before printing that contain the list number count, and the match is
				// deleted.
				for (int i = 0; i < 120 && (text == null || !text.Contains(listNo)); i++)
				{
					Thread.Sleep(500);
					foreach (string pdf in Directory.GetFiles(Out, "*.pdf"))
						if (File.GetLastWriteTime(pdf) >= start.AddSeconds(-1) && (text = PdfText(pdf)).Contains(listNo))
						{
							File.Delete(pdf);
							break;
						}
				}
				Assert.Contains("清单编号：" + listNo, text);
				Assert.Contains("北京测试贸易有限公司", text);
				Assert.Contains("铜线1", text);
				Assert.Contains("123456.78", text);
				// Trailing form feeds are trimmed first, so a remaining one proves at least two
				// pages.
				Assert.Contains("\f", text.TrimEnd('\f'));
				Assert.Contains("铜线60", text);
			}
			finally
			{
				foreach (string member in new string[] { "STATUS", "HEAD", "LIST" })
					TestSupport.Exec("DELETE FROM " + prefix + member + " WHERE LIST_NO = @p0", listNo);
			}
		}

		static string PdfText(string pdf)
		{
			// The -layout flag keeps column positions and - sends the text to standard output,
			// which is read fully before waiting for exit.
			using (Process p = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true }))
			{
				string text = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return text;
			}
		}
	}
}
