// Stand-in for the vendor's shared attributes and string lookup of its older web controls, and the namespaces only imported.
using System;
using System.ComponentModel;
using System.Resources;

namespace Infragistics.WebUI
{
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		public LocalizedDescriptionAttribute(string key) : base(key) { }
	}

	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizedCategoryAttribute : CategoryAttribute
	{
		public LocalizedCategoryAttribute(string key) : base(key) { }
	}

	[AttributeUsage(AttributeTargets.Property)]
	internal sealed class ClientSideEventArgumentsAttribute : Attribute
	{
		public ClientSideEventArgumentsAttribute(string arguments) { }
	}

	internal static class SR
	{
		static readonly ResourceManager resources = new ResourceManager("Infragistics.WebUI.WebSchedule.Strings", typeof(SR).Assembly);

		internal static string GetString(string name) { return resources.GetString(name); }
	}
}

namespace Infragistics.WebUI.Design { internal class NamespacePlaceholder { } }
namespace Infragistics.WebUI.UltraWebGrid { internal class NamespacePlaceholder { } }
namespace Infragistics.WebUI.UltraWebToolbar { internal class NamespacePlaceholder { } }
namespace Infragistics.Shared { internal class NamespacePlaceholder { } }
