/*
 * Designer description attribute that treats its text as a resource key and swaps in the looked-up
 * string on first read.
 */
using System;
using System.ComponentModel;

namespace Infragistics.WebUI.WebDialog
{
	[AttributeUsage(AttributeTargets.All)]
	internal sealed class LocalizedDescriptionAttribute : DescriptionAttribute 
	{
		public LocalizedDescriptionAttribute(string description) : base(description) 
		{
		} 
		private bool loaded = false;
		public override string Description 
		{
			get 
			{
				if (!loaded) 
				{
					// loaded is set before the lookup so the nested read of Description inside it
					// returns the raw key from the base rather than recursing again.
					loaded = true;
					DescriptionValue = SR.GetString(Description);
				}
				return base.Description;
			}
		}
	}
}
