/*
 * Calls every public static schema factory on DecDataTable by reflection. Each must take no
 * arguments and return a fresh, named table with columns. DEC_LIST must also have a decimal G_NO
 * and a primary key of G_NO then SEQ_NO.
 */
using System;
using System.Data;
using System.Reflection;
using Xunit;

namespace Renlera.DEC.UI.Tests
{
	public class DecDataTableTests
	{
		[Fact]
		public void GetSchemas_NamedTablesColumnsAndKeys()
		{
			foreach (MethodInfo method in typeof(DecDataTable).GetMethods(BindingFlags.Public | BindingFlags.Static))
			{
				DataTable table = (DataTable)method.Invoke(null, null);
				Assert.NotEqual("", table.TableName);
				Assert.NotEmpty(table.Columns);
				Assert.NotSame(table, method.Invoke(null, null));
			}

			DataTable list = DecDataTable.GetDecListSchema();
			Assert.Equal("DEC_LIST", list.TableName);
			Assert.Equal(typeof(decimal), list.Columns["G_NO"].DataType);
			Assert.Equal(new[] { "G_NO", "SEQ_NO" }, Array.ConvertAll(list.PrimaryKey, c => c.ColumnName));
		}
	}
}
