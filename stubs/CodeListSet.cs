// Stand-in for the outside library Renlera.Common.Data: the customs code lists, read from the
// small data file codelists.txt beside this file (list name, code and name, tab-separated).
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace Renlera.Common.Data
{
	/// <summary>
	/// The code lists src/ names; the zero value means no code list.
	/// </summary>
	public enum CodeLists
	{
		None = 0,
		Merchant,
		CURR,
		COUNTRY
	}

	public class CodeListSet
	{
		public static readonly CodeListSet CLS = new CodeListSet();

		private Hashtable lists = new Hashtable();

		private CodeListSet()
		{
			using (Stream stream = typeof(CodeListSet).Assembly.GetManifestResourceStream("codelists.txt"))
			using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					string[] parts = line.Split('\t');
					if (parts.Length < 3)
						continue;
					Hashtable list = (Hashtable)lists[parts[0]];
					if (list == null)
					{
						list = new Hashtable();
						lists.Add(parts[0], list);
					}
					list[parts[1]] = parts[2];
				}
			}
		}

		/// <summary>
		/// The name of a code in a list; an unknown list or code gives an empty string.
		/// </summary>
		public string Code2Value(string listName, string code)
		{
			Hashtable list = (Hashtable)lists[listName];
			if (list == null || code == null || !list.ContainsKey(code))
				return string.Empty;
			return (string)list[code];
		}

		public string Code2Value(CodeLists codeList, string code)
		{
			return Code2Value(codeList.ToString(), code);
		}
	}
}
