/*
 * Designer category attribute that treats its category text as a resource key and resolves it
 * through SR.GetString when displayed.
 */
using System;
using System.ComponentModel;

namespace Infragistics.WebUI.WebDialog
{
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizedCategoryAttribute : CategoryAttribute 
	{
		public LocalizedCategoryAttribute(string category) : base(category) 
		{
		}
		protected override string GetLocalizedString(string value)
		{
			return SR.GetString(value);
		}
	}
}
