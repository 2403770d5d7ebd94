using System;
using System.Threading;
using System.Windows.Forms;

namespace Renlera.DEC.Example
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			// Errors raised inside the panels' own event handlers also end in a message box.
			Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e)
			{
				MessageBox.Show(e.Exception.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
			};
			Application.Run(new BillForm());
		}
	}
}
