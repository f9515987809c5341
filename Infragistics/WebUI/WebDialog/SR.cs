/*
 * Turns resource keys into text from one shared ResourceManager over the WebSchedule Strings table
 * in this assembly, formats with arguments when any are given, and falls back to the key itself
 * when no entry exists.
 */
using System;
using System.Globalization;
using System.Resources;

namespace Infragistics.WebUI.WebDialog
{
	/// <summary>
	/// Lazily created singleton that resolves localized strings for the designer attributes of this namespace.
	/// </summary>
	internal sealed class SR 
	{
		
		private static SR loader;

		
		private ResourceManager resources;


		private SR() 
		{
			
			this.resources = new ResourceManager("Infragistics.WebUI.WebSchedule.Strings", GetType().Assembly);
		}

		private static SR GetLoader() 
		{
			if (SR.loader == null) 
			{
				
				// The second null check inside the lock keeps two threads that both saw null from
				// each building a loader.
				lock(typeof(SR)) 
				{
					if (SR.loader == null) 
					{
						SR.loader = new SR();
					}
				}
			}
			return SR.loader;
		}

		public static string GetString(string name)
		{
			return SR.GetString(null, name);
		}      
		
		public static string GetString(string name, params object[] args) 
		{
			return SR.GetString(null, name,  args);
		}
		
		public static string GetString( CultureInfo culture, string name)
		{
			return SR.GetString( culture, name, null);
		}

		public static string GetString(CultureInfo culture, string name, params object[] args) 
		{
			SR sys = SR.GetLoader();
			if (sys == null)
				return null;
			// A null culture makes ResourceManager use the current UI culture.
			string res = sys.resources.GetString(name, culture);
			
			if (res != null && args != null && args.Length > 0) 
			{
				res = string.Format(res, args);
			}
			// A missing entry returns the key itself, and any arguments are ignored.
			if (res == null)
			{
				res = name;
			}
			return res;
		}
	}
}
