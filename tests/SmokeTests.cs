using System.Configuration;
using Xunit;
namespace Renlera.DEC.UI.Tests
{
	public class SmokeTests
	{
		[Fact]
		public void Smoke()
		{
			Assert.Equal("20261214", CommonFunc.FormatDate("2026-12-14"));
			Assert.NotNull(ConfigurationManager.ConnectionStrings["DecBJ"]);
		}
	}
}
