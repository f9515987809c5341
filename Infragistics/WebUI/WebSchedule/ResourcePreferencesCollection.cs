/*
 * Keeps ResourcePreference entries tied to one WebScheduleInfo, building new entries through a
 * factory that accepts only type id zero.
 */
namespace Infragistics.WebUI.WebSchedule
{
	public class ResourcePreferencesCollection : Infragistics.WebUI.Shared.WebDataObjectsCollection
	{
		private Infragistics.WebUI.WebSchedule.WebScheduleInfo _scheduleInfo;
		public ResourcePreferencesCollection() : this(null) {}

		public ResourcePreferencesCollection(Infragistics.WebUI.WebSchedule.WebScheduleInfo info) {
			// The same info becomes Owner and is kept for CreateObjectType, so each created
			// preference gets it.
			this.Owner = _scheduleInfo = info;
		}
		
		public override Infragistics.WebUI.Shared.WebObjectBase CreateObjectType(int typeId) {
			if (typeId != 0) throw new System.NotSupportedException();
			return new Infragistics.WebUI.WebSchedule.ResourcePreference(_scheduleInfo);
		}
 
		public Infragistics.WebUI.WebSchedule.ResourcePreference this[int index] { 
			// The as cast yields null for an item that isn't a ResourcePreference.
			get { return this.InnerList[index] as Infragistics.WebUI.WebSchedule.ResourcePreference; }
			set { this.InnerList[index] = value; }
		}
	}
}
