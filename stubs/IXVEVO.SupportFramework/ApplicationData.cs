// Stand-in for the support framework's reporting assembly (see Reporting.cs): the properties of one report.
using System.Collections.Generic;

namespace IXVEVO.SupportFramework.HPSFReporting
{
	public class ApplicationData
	{
		internal readonly List<_Property> Properties = new List<_Property>();

		public void addProperty(_Property property)
		{
			Properties.Add(property);
		}
	}
}
