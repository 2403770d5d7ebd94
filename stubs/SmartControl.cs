// Stand-in for the outside library Renlera.Common.SmartControl: the smart text boxes and the list
// view that the entry panels hold, with only the members that src/ calls.
using System;
using System.Data;
using System.Windows.Forms;

namespace Renlera.Common.SmartControl
{
	public enum ControlState
	{
		normal
	}

	/// <summary>
	/// A text box with a help comment for the status bar and an entry state.
	/// </summary>
	public class scTextBox : TextBox
	{
		private string comment = string.Empty;
		private ControlState state = ControlState.normal;

		public string Comment
		{
			get { return comment; }
			set { comment = value; }
		}

		public ControlState State
		{
			get { return state; }
			set { state = value; }
		}
	}

	/// <summary>
	/// A box that holds a code; the code is the text typed in it.
	/// </summary>
	public class scCodeTextBox : scTextBox
	{
		public string Code
		{
			get { return Text; }
			set { Text = value == null ? string.Empty : value; }
		}
	}

	/// <summary>
	/// A box for numbers; Value is the number as text.
	/// </summary>
	public class scScaleTextBox : scTextBox
	{
		public string Value
		{
			get { return Text; }
			set { Text = value == null ? string.Empty : value; }
		}
	}

	/// <summary>
	/// A box for dates; Value is the date as text.
	/// </summary>
	public class scDateTextBox : scTextBox
	{
		public string Value
		{
			get { return Text; }
			set { Text = value == null ? string.Empty : value; }
		}
	}

	/// <summary>
	/// A details list view bound to a DataTable: one item per row, cell 0 the list's marker cell
	/// and cell i+1 the table's column i.
	/// </summary>
	public class scListView : ListView
	{
		private DataTable dataSource;

		public scListView()
		{
			View = View.Details;
			FullRowSelect = true;
			MultiSelect = false;
		}

		public DataTable DataSource
		{
			get { return dataSource; }
			set
			{
				dataSource = value;
				BeginUpdate();
				Items.Clear();
				Columns.Clear();
				if (dataSource != null)
				{
					Columns.Add(string.Empty, 20);
					foreach (DataColumn column in dataSource.Columns)
						Columns.Add(column.ColumnName, 80);
					foreach (DataRow row in dataSource.Rows)
					{
						string[] cells = new string[dataSource.Columns.Count + 1];
						cells[0] = string.Empty;
						for (int i = 0; i < dataSource.Columns.Count; i++)
							cells[i + 1] = row[i].ToString();
						Items.Add(new ListViewItem(cells));
					}
				}
				EndUpdate();
			}
		}
	}
}
