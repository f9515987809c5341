using System;
using System.ComponentModel;
using Infragistics.Shared;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.WebSchedule;

namespace Infragistics.WebUI.Data
{
	#region ResourceBinding

	/// <summary>
	/// Object used to represent data (of resource type) in a WebSchedule.
	/// </summary>
	/// <seealso cref="IWebScheduleDataBinding"/>
	/// <seealso cref="ActivityBinding"/>
	/// <seealso cref="RecurringActivityBinding"/>
	public class ResourceBinding : ScheduleDataBinding 
	{
		/// <summary>
		/// This is the column assumed to hold the resource key when DataKeyMember has not been set.
		/// </summary>
		private const string DEFAULT_DATAKEY = "ResourceID";

		#region Property Ids
		private const string DataKeyId = "DataKey";
		/// <summary>
		/// The default name column is "ResourceName", while the mapped Resource field is called
		/// Name.
		/// </summary>
		private const string NameId = "ResourceName";
		private const string EmailAddressId = "EmailAddress";
		/// <summary>
		/// The default is "ResourceDescription" so that it does not clash with the appointment
		/// description column "ActivityDescription" when both come from one source.
		/// </summary>
		private const string DescriptionId = "ResourceDescription";
		private const string EnableEmailRemindersId = "EnableEmailReminders";
		#endregion //Property Ids
		#region Constructor

		/// <summary>
		/// This constructor is provided primarily for designtime support. 
		/// </summary>
		protected internal ResourceBinding() : base()
		{
		}			

		#endregion //Constructor


		#region Base Class Overrides

        /// <summary>
        /// Creates an instance of a major schedule info object.
        /// </summary>
		protected internal override object CreateInstance()
		{						
			// A Resource is created without a WebScheduleInfo, unlike the activity types.
			return new Resource ();
		}


		/// <summary>
		/// Sets the data key propert of the object passed in to the value passed in.
		/// </summary>
		/// <param name="instance">Object to set the data key property on.</param>
		/// <param name="keyValue">Value to set the data key property to.</param>
		protected internal override void SetDataKeyProperty( object instance, object[] keyValue )
		{
			// Only the first key element is assigned. An empty array throws, and any object that
			// is not a Resource is silently skipped.
			Resource resource = instance as Resource;
			if ( resource != null )
				resource.DataKey = keyValue[0];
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
			// The storage id is the same "DataKey" that ActivityBinding uses, but the default here
			// is "ResourceID". Each binding instance keeps its own values, so the shared id does
			// not collide.
			get { return GetValue(DataKeyId, DEFAULT_DATAKEY); }
			set { SetValue(DataKeyId, value); }
		}

		/// <summary>
		/// Indicates whether the <see cref="DataKeyMember"/> proeprty should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override bool ShouldSerializeDataKeyMember()
		{
			// Any value that differs from "ResourceID", including a difference only in case or a
			// null value, makes the key member persist.
			return (string.Compare(this.DataKeyMember, DEFAULT_DATAKEY) != 0);
		}

		/// <summary>
		/// Resets the value of <see cref="DataKeyMember"/> to its initial value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ResetDataKeyMember()
		{
			// After a reset the stored value equals "ResourceID", so the key member stops being
			// persisted.
			this.DataKeyMember = DEFAULT_DATAKEY;
		}

		#endregion //Base Class Overrides


		#region Properties

		#region NameMember
		/// <summary>
		/// Returns or sets the property/column within the data source that contains the
		/// name of the resource.
		/// </summary>
		[DefaultValue(NameId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_ResourcesDataBinding_P_NameMember")]
		[WebScheduleDataBinding(typeof(Resource), "Name",typeof(string))]
		[NotifyParentProperty(true)]
		public virtual string NameMember
		{
			// An unset name maps to the column "ResourceName".
			get { return GetValue(NameId, NameId); }
			set { SetValue(NameId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeNameMember()
		{
			return (this.NameMember.Equals(NameId) == false);
		}
		#endregion //NameMember
		#region EmailAddressMember
		/// <summary>
        /// Returns or sets the property/column within the data source that contains the 
		/// resources email address.
        /// </summary>
		[DefaultValue(EmailAddressId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_ResourcesDataBinding_P_EmailAddressMember")]
		[WebScheduleDataBinding(typeof(Resource), "EmailAddress",typeof(string))]
		[NotifyParentProperty(true)]
		public virtual string EmailAddressMember 
		{
			// An unset e-mail address maps to the column "EmailAddress".
			get { return GetValue(EmailAddressId, EmailAddressId); }
			set { SetValue(EmailAddressId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeEmailAddressMember()
		{
			return (this.EmailAddressMember.Equals(EmailAddressId) == false);
		}
		#endregion //EmailAddressMember

		#region DescriptionMember
		/// <summary>
        /// Returns or sets the property/column within the data source that contains the 
		/// text describing a resource.
        /// </summary>
		[DefaultValue(DescriptionId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_ResourcesDataBinding_P_DescriptionMember")]
		[WebScheduleDataBinding(typeof(Resource), "Description",typeof(string))]
		[NotifyParentProperty(true)]
		public virtual string DescriptionMember
		{
			// The value is stored and defaulted under "ResourceDescription".
			get { return GetValue(DescriptionId, DescriptionId); }
			set { SetValue(DescriptionId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeDescriptionMember()
		{
			return (this.DescriptionMember.Equals(DescriptionId) == false);
		}
		#endregion //DescriptionMember
		#region EnableEmailRemindersMember
		/// <summary>
        /// Returns or sets the property/column within the data source that contains a bool value
		/// that indicates whether or not to send email notifications to the assigned resource.
        /// </summary>
		[DefaultValue(EnableEmailRemindersId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_ResourcesDataBinding_P_EnableEmailRemindersMember")]
		[WebScheduleDataBinding(typeof(Resource), "EnableEmailReminders",typeof(int))]
		[NotifyParentProperty(true)]
		public virtual string EnableEmailRemindersMember
		{
			// The binding attribute types this column as int, although the summary above describes
			// its value as bool.
			get { return GetValue(EnableEmailRemindersId, EnableEmailRemindersId); }
			set { SetValue(EnableEmailRemindersId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeEnableEmailRemindersMember()
		{
			return (this.EnableEmailRemindersMember.Equals(EnableEmailRemindersId) == false);
		}
		#endregion //EnableEmailRemindersMember
		
		#endregion //Properties

		#region Methods
		#region ShouldSerialize !member

		/// <summary>
		/// Hidden from the editor and used by the designer serializer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override bool ShouldSerialize()
		{
			// This extends the base result with the four resource members. Any one of them holding
			// a non-default column name makes the whole binding persist.
			return (
				base.ShouldSerialize() ||
				this.ShouldSerializeDescriptionMember() ||
				this.ShouldSerializeEmailAddressMember() ||
				this.ShouldSerializeEnableEmailRemindersMember() ||
				this.ShouldSerializeNameMember()
			);
		}

		#endregion //ShouldSerialize !member
		#endregion //Methods		

		#region Base Class Overrides

        /// <summary>
        /// Returns the type of the object this class represents.
        /// </summary>
        internal protected override Type UnderlyingType
        {
            get
            {
                // This must agree with CreateInstance, which returns a Resource.
                return typeof(Resource);
            }
        }

		#endregion //Base Class Overrides
	}
	#endregion //ResourceBinding
}
