// Stand-in for the support framework's reporting assembly (see Reporting.cs): one report property.
namespace IXVEVO.SupportFramework.HPSFReporting
{
	public class _Property
	{
		public int Index { get; set; }

		public string Type { get; set; }

		public string Value { get; set; }
	}
}
