// Stand-in for the outside library Renlera.Framework.BaseCommonControl: the status-bar event that
// the entry panels raise.
using System;

namespace Renlera.Framework.BaseCommonControl
{
	public delegate void StatusBarEventHandler(object sender, StatusEventArgs e);

	public class StatusEventArgs : EventArgs
	{
		/// <summary>Help text for the focused field.</summary>
		public string StatusInfo;
		/// <summary>Key hints for the panel.</summary>
		public string PromptInfo;
	}
}
