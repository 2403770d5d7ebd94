// Stand-in for the outside library Renlera.EMSWB.Comm: the exception its client raises.
using System;

namespace Renlera.EMSWB.Comm
{
	public class EmswbClientException : Exception
	{
		public EmswbClientException(string message) : base(message)
		{
		}
	}
}
