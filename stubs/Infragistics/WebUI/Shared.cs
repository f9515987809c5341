// Stand-in for the vendor's shared web types: style, data objects and their collection, licence attributes.
using System;
using System.Collections;
using System.ComponentModel;

namespace Infragistics.WebUI.Shared
{
	public class Style : System.Web.UI.WebControls.Style
	{
		internal void SetDirty() { ViewState.SetDirty(true); }
	}

	public abstract class WebObjectBase { }

	public abstract class WebDataObject : WebObjectBase
	{
		// Bound values by member name (Subject, StartDateTimeUtc, ...), read from and written to data rows.
		internal readonly Hashtable Values = new Hashtable();

		public object DataKey { get; set; }
	}

	public abstract class WebDataObjectsCollection : CollectionBase
	{
		public object Owner { get; set; }

		public abstract WebObjectBase CreateObjectType(int typeId);

		public WebObjectBase Add()
		{
			WebObjectBase item = CreateObjectType(0);
			InnerList.Add(item);
			return item;
		}
	}

	// Grants no licence; nothing here calls LicenseManager.Validate.
	public class UltraLicenseProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) { return null; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class UltraLicenseAttribute : Attribute
	{
		public UltraLicenseAttribute(string productName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class IntellisenseTargetNamespaceAttribute : Attribute
	{
		public IntellisenseTargetNamespaceAttribute(string targetNamespace) { }
	}
}
