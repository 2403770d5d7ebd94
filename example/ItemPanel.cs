using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Renlera.Common.SmartControl;
using Renlera.DEC.UI;

namespace Renlera.DEC.Example
{
	/// <summary>
	/// The item panel: a label and a box for each item field that the bills' submit checks name,
	/// above the list of entered items.
	/// </summary>
	public class ItemPanel : BscList
	{
		private static readonly string[] fields = { "LIST_G_NO", "COP_G_NO", "EM_G_NO", "CODE_T", "CODE_S", "G_NAME", "G_ENG_NAME", "G_MODEL",
			"QTY", "UNIT", "UNIT_1", "UNIT_2", "COUNTRY_CODE", "DEC_PRICE", "DEC_TOTAL", "CURR",
			"DUTY_MODE", "USE_TYPE", "RELATED_LIST_NO", "EXTEND_NUMBER1", "INVOICE_NO", "NOTE_1" };
		private static readonly string[] captions = { "序号", "货号", "备案序号", "商品编号", "附加编号", "商品名称", "英文名称", "规格型号",
			"数量", "计量单位", "法定单位", "第二单位", "产销国", "单价", "总价", "币制",
			"征免方式", "用途", "关联清单编号", "关联清单序号", "发票号", "加工标志" };

		public const int Columns = 4;

		public ItemPanel()
		{
			for (int i = 0; i < fields.Length; i++)
			{
				// Code boxes hold a code from a code list: currency and country.
				scTextBox box = fields[i] == "CURR" || fields[i] == "COUNTRY_CODE" ? new scCodeTextBox() : new scTextBox();
				AddField(this, i, "lblL_", "txtList", fields[i], captions[i], box);
				if (box is scCodeTextBox)
					box.TextChanged += new EventHandler(DecListCommonCodeChanged);
				else
					box.TextChanged += new EventHandler(DecListCommonTextChanged);
				box.Enter += new EventHandler(Control_Enter);
				box.Leave += new EventHandler(Control_Leave);
			}
			focusControl = (scTextBox)Controls["txtListCOP_G_NO"];
		}

		public static int Rows
		{
			get
			{
				return (fields.Length + Columns - 1) / Columns;
			}
		}

		/// <summary>
		/// The goods number in the item boxes.
		/// </summary>
		public string CopGNo
		{
			get
			{
				return Controls["txtListCOP_G_NO"].Text.Trim();
			}
		}

		/// <summary>
		/// A new item gets the number after the highest one in the list.
		/// </summary>
		public override void SetDefaultValues()
		{
			if (dataTable == null)
				return;

			decimal next = 1;
			foreach (DataRow row in dataTable.Rows)
			{
				if (row.RowState != DataRowState.Deleted && row["LIST_G_NO"] is decimal && (decimal)row["LIST_G_NO"] >= next)
					next = (decimal)row["LIST_G_NO"] + 1;
			}
			Controls["txtListLIST_G_NO"].Text = next.ToString();
		}

		/// <summary>
		/// Adds a label (prefix of five characters) and a box (prefix of seven) for a field, in a
		/// grid of Columns columns; the panels bind the box to the field by its name.
		/// </summary>
		public static void AddField(Control panel, int index, string labelPrefix, string boxPrefix, string field, string caption, scTextBox box)
		{
			int x = 4 + (index % Columns) * 295;
			int y = 6 + (index / Columns) * 27;

			Label label = new Label();
			label.Name = labelPrefix + field;
			label.Text = caption;
			label.TextAlign = ContentAlignment.MiddleRight;
			label.SetBounds(x, y, 105, 21);

			box.Name = boxPrefix + field;
			box.Comment = caption + " (" + field + ")";
			box.TabIndex = index;
			box.SetBounds(x + 110, y, 175, 21);

			panel.Controls.Add(label);
			panel.Controls.Add(box);
		}
	}
}
