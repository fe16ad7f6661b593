using System.Resources;
using System.ComponentModel;
using System.Globalization;
using System.Diagnostics;
using System.Reflection;
using System.CodeDom.Compiler;

namespace HPSAObjectMetrics.Properties
{
	[GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[DebuggerNonUserCodeAttribute()]
	internal class Resources
	{
		
		private static ResourceManager resourceMan;
		
		private static CultureInfo resourceCulture;
		
		internal Resources()
		{
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if ((resourceMan == null))
				{
					ResourceManager temp = new ResourceManager("HPSAObjectMetrics.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
	}
}
