using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using Renlera.Common.Data;

namespace Renlera.DEC.UI
{
	/// <summary>
	/// Prints a saved bill on the default printer: a title, the head's main fields, then one line
	/// per item, on as many pages as the items take.
	/// </summary>
	public class DecBJBillRpt
	{
		private static readonly string[] headFields = { "LIST_NO", "EMS_LIST_NO", "EMS_NO", "TRADE_CO", "TRADE_NAME", "OWNER_CODE", "OWNER_NAME", "I_E_MARK", "WAREHOUSE_INOUT_MODE", "INPUT_DATE" };
		private static readonly string[] headNames = { "清单编号", "企业清单编号", "帐册编号", "经营单位代码", "经营单位名称", "货主单位代码", "货主单位名称", "进出口标志", "出入库方式", "录入日期" };
		private static readonly string[] itemFields = { "LIST_G_NO", "COP_G_NO", "G_NAME", "G_MODEL", "QTY", "UNIT", "DEC_PRICE", "DEC_TOTAL", "CURR" };
		private static readonly string[] itemNames = { "序号", "货号", "商品名称", "规格型号", "数量", "单位", "单价", "总价", "币制" };
		private static readonly float[] itemWidths = { 0.05f, 0.12f, 0.16f, 0.14f, 0.13f, 0.06f, 0.11f, 0.14f, 0.09f };

		private string title;
		private string tableType;
		private DataRow head;
		private DataTable items;
		private int nextItem;

		protected DecBJBillRpt(string title, string tableType)
		{
			this.title = title;
			this.tableType = tableType;
		}

		public void Print(string listNo)
		{
			DataSet dataSet = new DataSet();
			string errMsg = DecBJClientProxy.UpdateDataSet(ref dataSet, listNo, tableType);
			if (errMsg != string.Empty)
				throw new Exception(errMsg);
			if (dataSet.Tables["HEAD"].Rows.Count == 0)
				throw new Exception("索引错误，无法查找所需数据");

			head = dataSet.Tables["HEAD"].Rows[0];
			items = dataSet.Tables["LIST"];
			nextItem = 0;

			using (PrintDocument document = new PrintDocument())
			{
				document.DocumentName = title + " " + listNo;
				document.PrintPage += new PrintPageEventHandler(PrintPage);
				document.Print();
			}
		}

		private void PrintPage(object sender, PrintPageEventArgs e)
		{
			// In points: in the printer's hundredths of an inch, libgdiplus (Mono) puts text 100/72 too
			// far from the page's corner, and text in a layout rectangle not at all.
			e.Graphics.PageUnit = GraphicsUnit.Point;
			RectangleF bounds = new RectangleF(e.MarginBounds.X * 0.72f, e.MarginBounds.Y * 0.72f, e.MarginBounds.Width * 0.72f, e.MarginBounds.Height * 0.72f);
			float y = bounds.Top;
			// Font sizes in world units, here points, and line heights from them: libgdiplus draws a font
			// sized in points 96/72 too large, and for one in world units GetHeight gives too little. A line
			// is 1.6 times the size, as Chinese glyphs from a fallback font need more than the font's height.
			using (Font titleFont = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Bold, GraphicsUnit.World))
			using (Font font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular, GraphicsUnit.World))
			{
				float lineHeight = font.Size * 1.6f;

				if (nextItem == 0)
				{
					e.Graphics.DrawString(title, titleFont, Brushes.Black, bounds.Left, y);
					y += titleFont.Size * 2.4f;
					for (int i = 0; i < headFields.Length; i += 2)
					{
						e.Graphics.DrawString(headNames[i] + "：" + head[headFields[i]], font, Brushes.Black, bounds.Left, y);
						e.Graphics.DrawString(headNames[i + 1] + "：" + head[headFields[i + 1]], font, Brushes.Black, bounds.Left + bounds.Width / 2, y);
						y += lineHeight;
					}
					y += lineHeight;
				}

				DrawLine(e.Graphics, font, bounds, y, lineHeight, itemNames);
				y += lineHeight;
				while (nextItem < items.Rows.Count && y + lineHeight <= bounds.Bottom)
				{
					DataRow item = items.Rows[nextItem++];
					string[] cells = new string[itemFields.Length];
					for (int i = 0; i < itemFields.Length; i++)
						cells[i] = item[itemFields[i]].ToString();
					cells[itemFields.Length - 1] = CodeListSet.CLS.Code2Value(CodeLists.CURR, cells[itemFields.Length - 1]);
					DrawLine(e.Graphics, font, bounds, y, lineHeight, cells);
					y += lineHeight;
				}
			}
			e.HasMorePages = nextItem < items.Rows.Count;
		}

		private static void DrawLine(Graphics graphics, Font font, RectangleF bounds, float y, float height, string[] cells)
		{
			float x = bounds.Left;
			for (int i = 0; i < cells.Length; i++)
			{
				float width = bounds.Width * itemWidths[i];
				graphics.DrawString(cells[i], font, Brushes.Black, new RectangleF(x, y, width, height));
				x += width;
			}
		}
	}
}
