using System;
using System.ComponentModel;
using Infragistics.Shared;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.WebSchedule;

namespace Infragistics.WebUI.Data
{
	#region AppointmentBinding

	/// <summary>
	/// Object used to represent data that is of appointment type in a WebSchedule.
	/// </summary>
	/// <seealso cref="IWebScheduleDataBinding"/>
	/// <seealso cref="ResourceBinding"/>
	public class AppointmentBinding : ActivityBinding 
	{
		//Property Ids
		public const string SubjectId			= "Subject";
		/// <summary>
		/// The default description column is "ActivityDescription", not "Description". This keeps
		/// it distinct from the "ResourceDescription" column that ResourceBinding uses.
		/// </summary>
		public const string DescriptionId		= "ActivityDescription";
		public const string LocationId			= "Location";


		#region Constructor

		/// <summary>
		/// This constructor is provided primarily for designtime support. 
		/// </summary>
		protected internal AppointmentBinding() : base()
		{
		}			

		#endregion //Constructor

		#region Base Class Overrides

        /// <summary>
        ///  Creates an object of the appropriate MajorScheduleInfo type based on the type of binding.
        /// </summary>
		protected internal override object CreateInstance()
		{						
			// The new Appointment is tied to this binding's WebScheduleInfo. It replaces the
			// Activity that the base class would create, so rows bound through this class yield
			// appointments.
			return new Appointment (this.WebScheduleInfo);
		}
		/// <summary>
		/// Sets the data key propert of the object passed in to the value passed in.
		/// </summary>
		/// <param name="instance">Object to set the data key property on.</param>
		/// <param name="keyValue">Value to set the data key property to.</param>
		protected internal override void SetDataKeyProperty( object instance, object[] keyValue )
		{
			// Only the first key element is assigned. An empty array throws, and any object that
			// is not an Appointment is silently skipped.
			Appointment appointment = instance as Appointment;
			if ( appointment != null )
				appointment.DataKey = keyValue[0];
		}

		#endregion //Base Class Overrides

		#region Properties

		#region SubjectMember
		/// <summary>
		/// Returns or sets the property/column within the data source that contains the
		/// string used to describe the appointment.
		/// </summary>
		[DefaultValue(SubjectId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_AppointmentsDataBinding_P_SubjectMember")]
		[WebScheduleDataBinding(typeof(Appointment), "Subject",typeof(string))]
		[NotifyParentProperty(true)]
		public virtual string SubjectMember
		{
			// An unset subject maps to the column "Subject".
			get { return GetValue(SubjectId, SubjectId); }
			set { SetValue(SubjectId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeSubjectMember()
		{
			return (this.SubjectMember.Equals(SubjectId) == false);
		}
		#endregion //SubjectMember
		#region DescriptionMember
		/// <summary>
        /// Returns or sets the property/column within the data source that contains the
		/// string used to describe the appointments notes.
        /// </summary>
		[DefaultValue(DescriptionId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_AppointmentsDataBinding_P_DescriptionMember")]
		[WebScheduleDataBinding(typeof(Appointment), "Description",typeof(string))]
		[NotifyParentProperty(true)]
		public virtual string DescriptionMember
		{
			// The value is stored under the id "ActivityDescription", which is also the default
			// column name.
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
		#region LocationMember
		/// <summary>
        /// Returns or sets the property/column within the data source that contains the 
		/// add'l text for an appointment to describe the location.
        /// </summary>
		[DefaultValue(LocationId), LocalizedCategory("LC_Data"), LocalizedDescription("LD_AppointmentsDataBinding_P_LocationMember")]
		[WebScheduleDataBinding(typeof(Appointment), "Location",typeof(string))]
		[NotifyParentProperty(true)]
		public virtual string LocationMember
		{
			// An unset location maps to the column "Location".
			get { return GetValue(LocationId, LocationId); }
			set { SetValue(LocationId, value); }
		}

		// NOTE: We need to provide a ShouldSerialize!PropertyName() method for every
		// property that has a custom Get/Set accessor if we don't want this property
		// to be serialized out when it shouldn't be.
		//
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual bool ShouldSerializeLocationMember()
		{
			return (this.LocationMember.Equals(LocationId) == false);
		}
		#endregion //LocationMember
		
		#endregion //Properties

		#region ShouldSerialize !member

		/// <summary>
		/// Hidden from the editor, like the other ShouldSerialize methods.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override bool ShouldSerialize()
		{
			// This extends the activity-level result with the three appointment members. A changed
			// subject, description or location is enough on its own to make the whole binding
			// persist.
			return (
				base.ShouldSerialize() ||
				this.ShouldSerializeDescriptionMember() ||
				this.ShouldSerializeLocationMember() ||
				this.ShouldSerializeSubjectMember()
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
                // This must agree with CreateInstance, which returns an Appointment.
                return typeof(Appointment);
            }
        }

		#endregion //Base Class Overrides

	}
	#endregion //AppointmentBinding
}
