using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Windows.Forms;
using MySqlConnector;
using Xunit;

// The tests share one database, one X display and one printer.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Renlera.DEC.UI.Tests
{
	/// <summary>
	/// Test helpers: statements on the test database, and message boxes answered by the test.
	/// </summary>
	static class TestSupport
	{
		public static void Exec(string sql, params object[] args)
		{
			using (MySqlConnection conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["DecBJ"].ConnectionString))
			{
				conn.Open();
				Command(conn, sql, args).ExecuteNonQuery();
			}
		}

		public static object Scalar(string sql, params object[] args)
		{
			using (MySqlConnection conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["DecBJ"].ConnectionString))
			{
				conn.Open();
				return Command(conn, sql, args).ExecuteScalar();
			}
		}

		// args fill @p0, @p1, ... in order.
		static MySqlCommand Command(MySqlConnection conn, string sql, object[] args)
		{
			MySqlCommand cmd = new MySqlCommand(sql, conn);
			for (int i = 0; i < args.Length; i++)
				cmd.Parameters.AddWithValue("@p" + i, args[i]);
			return cmd;
		}

		/// <summary>
		/// Runs action on this thread, closing every message box it shows; returns their texts.
		/// </summary>
		public static List<string> AnswerMessageBoxes(Action action)
		{
			List<string> texts = new List<string>();
			using (Timer timer = new Timer())
			{
				timer.Interval = 50;
				timer.Tick += delegate
				{
					foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
					{
						if (form.GetType().Name != "MessageBoxForm")
							continue;
						FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
						texts.Add(field == null ? form.Text : (string)field.GetValue(form));
						form.Close();
					}
				};
				timer.Start();
				action();
			}
			return texts;
		}

		static IEnumerable<Form> Cast(this FormCollection forms)
		{
			foreach (Form form in forms)
				yield return form;
		}
	}
}
