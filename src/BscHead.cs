/*
 * Adds nothing to BscControlBase; a head panel uses its behaviour unchanged.
 */
using System.Windows.Forms;
using Renlera.Common.SmartControl;

namespace Renlera.DEC.UI
{
	public class BscHead : BscControlBase
	{
		public BscHead()
		{
		}
	}
}
