using Xunit;

namespace Welririx.CDR.CodeEnforcement.Tests
{
	[Collection("Site")]
	public class HostTests
	{
		private readonly SiteFixture m_site;
		public HostTests(SiteFixture site) { m_site = site; }

		[Fact]
		public void InspectionPopupSearchesByInspectionNumberRange()
		{
			Browser b = new Browser(m_site).Start("Welririx.CDR.CodeEnforcement.CaseInspectionPopupApplet");
			Assert.Contains("Case Inspection Popup Form", b.Html);
			b.Click("btnSearch", new { srInspNo__from = "101", srInspNo__to = "199" });
			Assert.Equal(new[] { "101" }, b.Rows("gdSearch"));
		}
	}
}
