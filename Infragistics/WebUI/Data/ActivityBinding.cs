using System;
using System.ComponentModel;
using Infragistics.Shared;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.WebSchedule;

namespace Infragistics.WebUI.Data
{
	#region ActivityBinding class

	/// <summary>
	/// Object used to represent data (of activity type) in a WebSchedule.
	/// </summary>
	/// <seealso cref="IWebScheduleDataBinding"/>
	/// <seealso cref="RecurringActivityBinding"/>
	/// <seealso cref="ResourceBinding"/>
	public class ActivityBinding : ScheduleDataBinding 
	{
		/// <summary>
		/// This is the column assumed to hold the activity key when DataKeyMember has not been set.
		/// It is also the DefaultValue the designer compares against.
		/// </summary>
		private const string DEFAULT_DATAKEY = "ActivityID";
		
		#region Property Ids
		/// <summary>
		/// Each id below is both the storage key passed to GetValue and SetValue and, except for
		/// DataKeyId, the default column name. Renaming one changes the default mapping as well as
		/// where the value is stored.
		/// </summary>
		private const string DataKeyId = "DataKey";
		private const string StartDateTimeUtcId = "StartDateTimeUtc";
		private const string DurationId = "Duration";
		private const string AllDayEventId = "AllDayEvent";		
		private const string EnableReminderId = "EnableReminder";
		private const string ReminderIntervalId = "ReminderInterval";
		private const string ShowTimeAsId = "ShowTimeAs";
        private const string ImportanceId = "Importance";
		private const string ReminderEnabledId = "ReminderEnabled";
		private const string StatusId = "Status";
		private const string ResourceKeyId = "ResourceID";
		private const string RecurrencePatternId = "RecurrencePattern";
		private const string RecurrenceKeyId = "RecurrenceID";
		private const string VarianceKeyId = "VarianceID";
		/// <summary>
		/// This id is internal rather than private, so other code in the assembly can refer to the
		/// same storage key and default column name.
		/// </summary>
		internal const string OriginalStartDateTimeUtcId = "OriginalStartDateTimeUtc";
		#endregion //Property Ids


		#region Constructor

		/// <summary>
		/// This constructor is provided primarily for designtime support. 
		/// </summary>
		protected ActivityBinding() : base()
		{
		}			

		#endregion //Constructor


		#region Base Class Overrides
        /// <summary>
        /// Creates an instance of a major schedule info object.
        /// </summary>
		protected internal override object CreateInstance()
		{						
			// The new Activity is tied to this binding's WebScheduleInfo. The instance has no data
			// key until SetDataKeyProperty is called on it.
			return new Activity (this.WebScheduleInfo);
		}

		/// <summary>
		/// Sets the data key propert of the object passed in to the value passed in.
		/// </summary>
		/// <param name="instance">Object to set the data key property on.</param>
		/// <param name="keyValue">Value to set the data key property to.</param>
		protected internal override void SetDataKeyProperty( object instance, object[] keyValue )
		{
			// Only the first element of the key array is used, so a single-column key is assumed
			// here. An empty array throws IndexOutOfRangeException. An instance that is not an
			// Activity is left untouched without an error.
			Activity activity = instance as Activity;
			if ( activity != null )
				activity.DataKey = keyValue[0];
		}

		/// <summary>
        /// Returns or sets the name of the property/column within the data source used as the unique
		/// identifier (key) for the data item.
		/// </summary>
		[DefaultValue(DEFAULT_DATAKEY), LocalizedCategory("LC_Data"), LocalizedDescription("LD_DataBinding_P_DataKeyMember")]
		[WebScheduleDataBinding(typeof(WebDataObject),"Key",typeof(int))]
		[NotifyParentProperty(true)]
		public override string DataKeyMember
		{
			// The stored value is read under the id "DataKey", but the default column name
			// returned is "ActivityID". The storage id and the default column name are therefore
			// different strings for this member only.
			get { return GetValue(DataKeyId, DEFAULT_DATAKEY); }
			set { SetValue(DataKeyId, value); }
			
		}
		/// <summary>
		/// The designer finds this method by name and uses it to decide whether to write
		/// DataKeyMember out.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override bool ShouldSerializeDataKeyMember()
		{
			// string.Compare is ordinal-sensitive to case under the current culture. A column set
			// to "activityid" therefore counts as changed and is persisted. A null value compares
			// as not equal, so it is also persisted.
			return (string.Compare(this.DataKeyMember, DEFAULT_DATAKEY) != 0);
		}

		/// <summary>
		/// The designer finds this method by name and uses it to implement Reset in the property
		/// grid.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ResetDataKeyMember()
		{
			// Assigning the default through the setter stores it explicitly.
			// ShouldSerializeDataKeyMember still reports false afterwards because the stored value
			// equals the default.
			this.DataKeyMember = DEFAULT_DATAKEY;
		}
		#endregion //Base Class Overrides
		
		#region Properties	
		
		#region ResourceKeyMember
		/// <summary>
        /// Returns or sets the property/column within the data source used as the primary key for the 
		/// resource that the activity is associated with.
        /// </summary>
		[DefaultValue(ResourceKeyId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_DataBinding_P_ResourceKeyMember")]
		[WebScheduleDataBinding(typeof(Appointment), "ResourceKey",typeof(int))]
		[NotifyParentProperty(true)]
		public string ResourceKeyMember
		{
			// When nothing has been stored, the getter returns the id itself as the column name.
			get { return GetValue(ResourceKeyId, ResourceKeyId); }
			set { SetValue(ResourceKeyId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeResourceKeyMember()
		{
			// The property id doubles as the default column name, so an unchanged member always
			// reads back as "ResourceID" and is not persisted.
			return (string.Compare(this.ResourceKeyMember, ResourceKeyId) != 0);
		}
		#endregion //ResourceKeyMember

		#region RecurrencePatternMember
		/// <summary>
        /// Returns or sets the property/column within the data source that contains the
		/// recurrence pattern for this activity.
        /// </summary>
		[DefaultValue(RecurrencePatternId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_DataBinding_P_RecurrencePatternMember")]
		[WebScheduleDataBinding(typeof(Appointment), "RecurrencePattern",typeof(string))]
		[NotifyParentProperty(true)]
		public string RecurrencePatternMember
		{
			// An unset member maps to a column named "RecurrencePattern", and the attribute marks
			// that column as holding a string.
			get { return GetValue(RecurrencePatternId, RecurrencePatternId); }
			set { SetValue(RecurrencePatternId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeRecurrencePatternMember()
		{
			return (string.Compare(this.RecurrencePatternMember, RecurrencePatternId) != 0);
		}
		#endregion //RecurrencePatternMember

		#region StartDateTimeUtcMember
		/// <summary>
        /// Returns or sets the property/column within the data source that contains the 
		/// start date and time of the activity.
        /// </summary>
		[DefaultValue(StartDateTimeUtcId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_AppointmentsDataBinding_P_StartDateTimeMember")]
		[WebScheduleDataBinding(typeof(Appointment), "StartDateTimeUtc",typeof(DateTime))]
		[NotifyParentProperty(true)]
		public virtual string StartDateTimeUtcMember
		{
			// The column named here is expected to hold a DateTime, according to the binding
			// attribute.
			get { return base.GetValue(StartDateTimeUtcId, StartDateTimeUtcId); }
			set { SetValue(StartDateTimeUtcId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeStartDateTimeUtcMember()
		{
			// Equals is called on the current value, so this throws NullReferenceException if the
			// member was set to null. The same applies to every check below that uses Equals
			// instead of string.Compare.
			return (this.StartDateTimeUtcMember.Equals(StartDateTimeUtcId) == false);
		}
		#endregion //StartDateTimeUtcMember

		#region DurationMember
		/// <summary>
		/// Returns or sets the property/column within the data source that contains the
		/// duration of the activity.
		/// </summary>
		[DefaultValue(DurationId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_AppointmentsDataBinding_P_DurationMember")]
		[WebScheduleDataBinding(typeof(Appointment), "Duration",typeof(int))]
		[NotifyParentProperty(true)]
		public virtual string DurationMember
		{
			
			// According to the binding attribute, the duration column holds an int value.
			get { return GetValue(DurationId, DurationId); }
			set { SetValue(DurationId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeDurationMember()
		{
			return (this.DurationMember.Equals(DurationId) == false);
		}
		#endregion //DurationMember

		#region AllDayEventMember
		/// <summary>
		/// Returns or sets the property/column within the data source that contains a bool value
		/// indicating whether or not this is an all-day event.
		/// </summary>
		[DefaultValue(AllDayEventId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_AppointmentsDataBinding_P_AllDayEventMember")]
		[WebScheduleDataBinding(typeof(Appointment), "AllDayEvent",typeof(bool))]
		[NotifyParentProperty(true)]
		public virtual string AllDayEventMember
		{
			// The all-day flag column holds a bool, according to the binding attribute.
			get { return GetValue(AllDayEventId, AllDayEventId); }
			set { SetValue(AllDayEventId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeAllDayEventMember()
		{
			return (this.AllDayEventMember.Equals(AllDayEventId) == false);
		}
		#endregion //AllDayEventMember

		#region EnableReminderMember
		/// <summary>
		/// Returns or sets the property/column within the data source that contains a bool value
		/// that indicates whether or not to display an email notification to the assigned resource.
		/// </summary>
		[DefaultValue(EnableReminderId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_AppointmentsDataBinding_P_EnableReminder")]
		[WebScheduleDataBinding(typeof(Appointment), "EnableReminder",typeof(bool))]
		[NotifyParentProperty(true)]
		public virtual string EnableReminderMember
		{
			// The column named here holds a bool that enables the reminder.
			get { return GetValue(EnableReminderId, EnableReminderId); }
			set { SetValue(EnableReminderId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeEnableReminderMember()
		{
			return (this.EnableReminderMember.Equals(EnableReminderId) == false);
		}
		#endregion //EnableReminderMember

		#region ReminderIntervalMember
		/// <summary>
		/// Returns or sets the property/column within the data source that contains an int value
		/// indicating the number of minutes until a reminder should be sent for the activity.
		/// </summary>
		[DefaultValue(ReminderIntervalId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_AppointmentsDataBinding_P_ReminderInterval")]
		[WebScheduleDataBinding(typeof(Appointment), "ReminderInterval",typeof(int))]
		[NotifyParentProperty(true)]
		public virtual string ReminderIntervalMember
		{
			// The column named here holds an int, which the summary above describes as a number of
			// minutes.
			get { return GetValue(ReminderIntervalId, ReminderIntervalId); }
			set { SetValue(ReminderIntervalId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeReminderIntervalMember()
		{
			return (this.ReminderIntervalMember.Equals(ReminderIntervalId) == false);
		}
		#endregion //ReminderIntervalMember

		#region ShowTimeAsMember
		/// <summary>
		/// Returns or sets the property/column within the data source that determines whether or not
		/// the activity is shown during free or busy time.
		/// </summary>
		[DefaultValue(ShowTimeAsId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_AppointmentsDataBinding_P_ShowTimeAs")]
		[WebScheduleDataBinding(typeof(Appointment), "ShowTimeAs",typeof(int))]
		[NotifyParentProperty(true)]
		public virtual string ShowTimeAsMember
		{
			// According to the binding attribute, this column holds an int value.
			get { return GetValue(ShowTimeAsId, ShowTimeAsId); }
			set { SetValue(ShowTimeAsId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeShowTimeAsMember()
		{
			return (this.ShowTimeAsMember.Equals(ShowTimeAsId) == false);
		}
		#endregion //ShowTimeAsMember

		#region ImportanceMember
		/// <summary>
		/// Returns or sets the property/column within the data source that contains an int value
		/// that indicates the level of importance an activity has.
		/// </summary>
		[DefaultValue(ImportanceId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_AppointmentsDataBinding_P_Importance")]
		[WebScheduleDataBinding(typeof(Appointment), "Importance",typeof(int))]
		[NotifyParentProperty(true)]
		public virtual string ImportanceMember
		{
			// According to the binding attribute, the importance column holds an int value.
			get { return GetValue(ImportanceId, ImportanceId); }
			set { SetValue(ImportanceId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeImportanceMember()
		{
			return (this.ImportanceMember.Equals(ImportanceId) == false);
		}
		#endregion //ImportanceMember

		#region StatusMember
		/// <summary>
		/// Returns or sets the property/column within the data source that contains the int value
		/// indicating the status of an activity.
		/// </summary>
		[DefaultValue(StatusId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_AppointmentsDataBinding_P_StatusMember")]
		[WebScheduleDataBinding(typeof(Appointment), "Status",typeof(int))]
		[NotifyParentProperty(true)]
		public virtual string StatusMember
		{
			// This getter calls base.GetValue explicitly. The lookup is the same one the other
			// getters use.
			get { return base.GetValue(StatusId, StatusId); }
			set { SetValue(StatusId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeStatusMember()
		{
			return (this.StatusMember.Equals(StatusId) == false);
		}
		#endregion //StatusMember

		#region RecurrenceKeyMember
		/// <summary>
        /// Returns or sets the property/column within the data source that contains the primary
		///	key of the activity that was recurred to create this instance.
        /// </summary>
		[DefaultValue(RecurrenceKeyId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_AppointmentsDataBinding_P_RecurrenceKeyMember")]
		[WebScheduleDataBinding(typeof(Activity), "RecurrenceKey",typeof(int))]
		[NotifyParentProperty(true)]
		public virtual string RecurrenceKeyMember
		{
			// This maps the Activity RecurrenceKey field to a column of int values.
			get { return GetValue(RecurrenceKeyId, RecurrenceKeyId); }
			set { SetValue(RecurrenceKeyId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeRecurrenceKeyMember()
		{
			return (this.RecurrenceKeyMember.Equals(RecurrenceKeyId) == false);
		}
		#endregion //RecurrenceKeyMember

		#region VarianceKeyMember
		/// <summary>
        /// Returns or sets the property/column within the data source that contains the value of
		/// the variance key for an activity variance.
        /// </summary>
		[DefaultValue(VarianceKeyId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_AppointmentsDataBinding_P_VarianceKeyMember")]
		[WebScheduleDataBinding(typeof(Activity), "VarianceKey",typeof(Guid))]
		[NotifyParentProperty(true)]
		public virtual string VarianceKeyMember
		{
			// The variance key column is typed as Guid, unlike the int keys elsewhere in this
			// class.
			get { return GetValue(VarianceKeyId, VarianceKeyId); }
			set { SetValue(VarianceKeyId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeVarianceKeyMember()
		{
			return (this.VarianceKeyMember.Equals(VarianceKeyId) == false);
		}
		#endregion //VarianceKeyMember

		#region OriginalStartDateTimeUtcMember
		/// <summary>
        /// Returns or sets the property/column within the data source that contains the date 
		/// and time that the activity variance	originally started on.
        /// </summary>
		[DefaultValue(OriginalStartDateTimeUtcId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_AppointmentsDataBinding_P_OriginalStartDateTimeUtcMember")]
		[WebScheduleDataBinding(typeof(AppointmentVariance), "OriginalStartDateTimeUtc",typeof(DateTime))]
		[NotifyParentProperty(true)]
		public virtual string OriginalStartDateTimeUtcMember
		{
			// This column is bound on AppointmentVariance, not on Appointment, according to the
			// binding attribute.
			get { return GetValue(OriginalStartDateTimeUtcId, OriginalStartDateTimeUtcId); }
			set { SetValue(OriginalStartDateTimeUtcId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeOriginalStartDateTimeUtcMember()
		{
			return (this.OriginalStartDateTimeUtcMember.Equals(OriginalStartDateTimeUtcId) == false);
		}
		#endregion //OriginalStartDateTimeUtcMember
		#endregion //Properties

		#region ShouldSerialize !member

		/// <summary>
		/// Hidden from IntelliSense. The designer serializer is what calls this method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override bool ShouldSerialize()
		{
			// The binding as a whole is persisted if the base class or any of the listed member
			// checks reports a value that differs from its default. Evaluation stops at the first
			// check that returns true, so the order of the checks never changes the result, only
			// how many of them run.
			return (
				base.ShouldSerialize() ||
				this.ShouldSerializeAllDayEventMember() ||
				this.ShouldSerializeDurationMember() ||
				this.ShouldSerializeEnableReminderMember() ||
				this.ShouldSerializeImportanceMember() ||
				this.ShouldSerializeReminderIntervalMember() ||
				this.ShouldSerializeShowTimeAsMember() ||
                this.ShouldSerializeRecurrenceKeyMember() ||
                this.ShouldSerializeRecurrencePatternMember() ||
                this.ShouldSerializeResourceKeyMember() ||
                this.ShouldSerializeStatusMember() ||
                this.ShouldSerializeVarianceKeyMember() ||
                this.ShouldSerializeOriginalStartDateTimeUtcMember() ||
                this.ShouldSerializeStartDateTimeUtcMember()
			);
		}

		#endregion //ShouldSerialize !member

		#region Base Class Overrides

        /// <summary>
        /// Returns the type of the object this class represents.
        /// </summary>
        internal protected override Type UnderlyingType
        {
            get
            {
                // The type reported here has to match the type created by CreateInstance.
                return typeof(Activity);
            }
        }

		#endregion //Base Class Overrides
	}
	#endregion ActivityBinding class
}
