/*
 * Holds the client-side script handler text for twelve button events, each stored under a
 * one-letter key in a StateBag that is created on first use. Each getter reads its key and falls
 * back to an empty string, so callers never see null, while each setter writes straight into the
 * bag. HasData and Copy first ask IsDataPossible whether the bag exists and is non-empty, which
 * lets them skip the twelve lookups. The IStateManager members let a parent track, save and load
 * this bag with its own view state, and tracking started before the bag exists is applied when
 * ViewState first creates it.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Resources;
using System.Web.UI;
using Infragistics.WebUI.Design;
using Infragistics.WebUI.Shared;

namespace Infragistics.WebUI.WebControls.Buttons
{
	/// <summary>
	/// Command - Button client side events class.
	/// </summary>
	public class ButtonClientSideEvents : IStateManager
	{

		#region Constants and static members

		/// <summary>
		/// Keys into the StateBag, one per event property; they are written into saved view state,
		/// so each must stay distinct and unchanged, or state saved earlier would load under
		/// another property or under none.
		/// </summary>
		private const string InitializeID    = "A";
		private const string ClickID         = "B";
		private const string PaintID         = "C";
		private const string KeyDownID       = "D";
		private const string KeyUpID         = "E";
		private const string BlurID          = "F";
		private const string FocusID         = "H";
		private const string MouseDownID     = "G";
		private const string MouseUpID       = "K";
		private const string MouseMoveID     = "L";
		private const string MouseOutID      = "M";
		private const string MouseOverID     = "N";

        /// <summary>
        /// Assembly-qualified type name used by every Editor attribute below; as a string it is
        /// resolved by name only when a designer loads it.
        /// </summary>
        private const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
		#endregion

		#region IStateManager Members

		/// <summary>
		/// Set by TrackViewState and never cleared here; ViewState reads it to start tracking on a
		/// bag created later.
		/// </summary>
		private bool isTrackingViewState;
		/// <summary>
		/// Stays null until ViewState is first read, so an instance with no events set carries no
		/// bag; IsDataPossible and SaveViewState rely on that null.
		/// </summary>
		private StateBag viewState;

		/// <summary>
		/// Creates a new ButtonClientSideEvents.
		/// </summary>
		public ButtonClientSideEvents() {}

		/// <summary>
		/// Lets internal callers get an instance that tracks from the start, so values set
		/// afterwards are marked dirty and saved.
		/// </summary>
		internal ButtonClientSideEvents(bool isTrack)
		{
			if ( isTrack )
			{
				((IStateManager)this).TrackViewState();
			}
		}
		
		/// <summary>
		/// Gets or sets Initialize command client side event.
		/// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ClientSideEvents_Initialize")]
		[ClientSideEventArguments("oButton" )]
		[DefaultValue("")]
		[NotifyParentProperty( true )]
		public string Initialize
		{
			get 
			{
				// A missing key yields null, which fails the string test, so unset events read as
				// an empty string; every event getter below works the same way.
				object o = ViewState[ ButtonClientSideEvents.InitializeID ];
				return ( o is String ) ? (string)o : String.Empty;
			}
			// Every setter goes through ViewState and so creates the bag, even when assigning an
			// empty string, after which IsDataPossible returns true.
			set { ViewState[ ButtonClientSideEvents.InitializeID ] = value; }
		}

		/// <summary>
		/// Gets or sets Click command client side event.
		/// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ClientSideEvents_Click")]
		[ClientSideEventArguments("oButton, oEvent" )]
		[DefaultValue("")]
		[NotifyParentProperty( true )]
		public string Click
		{
			get 
			{
				object o = ViewState[ ButtonClientSideEvents.ClickID ];
				return ( o is String ) ? (string)o : String.Empty;
			}
			set { ViewState[ ButtonClientSideEvents.ClickID ] = value; }
		}

		/// <summary>
		/// Gets or sets Paint.
		/// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ClientSideEvents_Paint")]
		[ClientSideEventArguments("oButton, oEvent" )]
		[DefaultValue("")]
		[NotifyParentProperty( true )]
		public string Paint
		{
			get 
			{
				object o = ViewState[ ButtonClientSideEvents.PaintID ];
				return ( o is String ) ? (string)o : String.Empty;
			}
			set { ViewState[ ButtonClientSideEvents.PaintID ] = value; }
		}

		/// <summary>
		/// Gets or sets KeyDown.
		/// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ClientSideEvents_KeyDown")]
		[ClientSideEventArguments("oButton, oEvent" )]
		[DefaultValue("")]
		[NotifyParentProperty( true )]
		public string KeyDown
		{
			get 
			{
				object o = ViewState[ ButtonClientSideEvents.KeyDownID ];
				return ( o is String ) ? (string)o : String.Empty;
			}
			set { ViewState[ ButtonClientSideEvents.KeyDownID ] = value; }
		}

		/// <summary>
		/// Gets or sets KeyUp.
		/// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ClientSideEvents_KeyUp")]
		[ClientSideEventArguments("oButton, oEvent" )]
		[DefaultValue("")]
		[NotifyParentProperty( true )]
		public string KeyUp
		{
			get 
			{
				object o = ViewState[ ButtonClientSideEvents.KeyUpID ];
				return ( o is String ) ? (string)o : String.Empty;
			}
			set { ViewState[ ButtonClientSideEvents.KeyUpID ] = value; }
		}

		/// <summary>
		/// Gets or sets Focus.
		/// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ClientSideEvents_Focus")]
		[ClientSideEventArguments("oButton, oEvent" )]
		[DefaultValue("")]
		[NotifyParentProperty( true )]
		public string Focus
		{
			get 
			{
				object o = ViewState[ ButtonClientSideEvents.FocusID ];
				return ( o is String ) ? (string)o : String.Empty;
			}
			set { ViewState[ ButtonClientSideEvents.FocusID ] = value; }
		}

		/// <summary>
		/// Gets or sets Blur.
		/// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ClientSideEvents_Blur")]
		[ClientSideEventArguments("oButton, oEvent" )]
		[DefaultValue("")]
		[NotifyParentProperty( true )]
		public string Blur
		{
			get 
			{
				object o = ViewState[ ButtonClientSideEvents.BlurID ];
				return ( o is String ) ? (string)o : String.Empty;
			}
			set { ViewState[ ButtonClientSideEvents.BlurID ] = value; }
		}

		/// <summary>
		/// Gets or sets MouseDown.
		/// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ClientSideEvents_MouseDown")]
		[ClientSideEventArguments("oButton, oEvent" )]
		[DefaultValue("")]
		[NotifyParentProperty( true )]
		public string MouseDown
		{
			get 
			{
				object o = ViewState[ ButtonClientSideEvents.MouseDownID ];
				return ( o is String ) ? (string)o : String.Empty;
			}
			set { ViewState[ ButtonClientSideEvents.MouseDownID ] = value; }
		}

		/// <summary>
		/// Gets or sets MouseUp.
		/// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ClientSideEvents_MouseUp")]
		[ClientSideEventArguments("oButton, oEvent" )]
		[DefaultValue("")]
		[NotifyParentProperty( true )]
		public string MouseUp
		{
			get 
			{
				object o = ViewState[ ButtonClientSideEvents.MouseUpID ];
				return ( o is String ) ? (string)o : String.Empty;
			}
			set { ViewState[ ButtonClientSideEvents.MouseUpID ] = value; }
		}

		/// <summary>
		/// Gets or sets MouseMove.
		/// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ClientSideEvents_MouseMove")]
		[ClientSideEventArguments("oButton, oEvent" )]
		[DefaultValue("")]
		[NotifyParentProperty( true )]
		public string MouseMove
		{
			get 
			{
				object o = ViewState[ ButtonClientSideEvents.MouseMoveID ];
				return ( o is String ) ? (string)o : String.Empty;
			}
			set { ViewState[ ButtonClientSideEvents.MouseMoveID ] = value; }
		}


		/// <summary>
		/// Gets or sets MouseOut.
		/// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ClientSideEvents_MouseOut")]
		[ClientSideEventArguments("oButton, oEvent" )]
		[DefaultValue("")]
		[NotifyParentProperty( true )]
		public string MouseOut
		{
			get 
			{
				object o = ViewState[ ButtonClientSideEvents.MouseOutID ];
				return ( o is String ) ? (string)o : String.Empty;
			}
			set { ViewState[ ButtonClientSideEvents.MouseOutID ] = value; }
		}

		/// <summary>
		/// Gets or sets MouseOver.
		/// </summary>
		[Editor(ClientSideEventEditor, typeof(System.Drawing.Design.UITypeEditor))]
		[LocalizedDescription("LD_ClientSideEvents_MouseOver")]
		[ClientSideEventArguments("oButton, oEvent" )]
		[DefaultValue("")]
		[NotifyParentProperty( true )]
		public string MouseOver
		{
			get 
			{
				object o = ViewState[ ButtonClientSideEvents.MouseOverID ];
				return ( o is String ) ? (string)o : String.Empty;
			}
			set { ViewState[ ButtonClientSideEvents.MouseOverID ] = value; }
		}

		/// <summary>
		/// Gets the string representation of a ButtonClientSideEvents object.
		/// </summary>
		/// <returns>String representation of a ButtonClientSideEvents object.</returns>
		public override string ToString()
		{
			// With no handler set the result is empty; otherwise it is a resource string, not any
			// handler text.
			string s = String.Empty;

			if ( this.HasData() )
			{
				// A missing resource is swallowed and the empty string is returned, so ToString
				// does not throw for it.
				try
				{
					s = SR.GetString( "Button_ToString_HasData");
				}
				catch ( MissingManifestResourceException ){}
			}

			return s;
		}

		/// <summary>
		/// Resets command client side event properties to their default values.
		/// </summary>
		public void Reset()
		{
			// Clearing keeps the same bag, so its tracking state is kept; with no bag there is
			// nothing to reset and none is created.
			if ( null != viewState )
			{
				viewState.Clear();
			}
		}

		/// <summary>
		/// Determines if there are any command client side events which have values assigned.
		/// </summary>
		internal bool HasData()
		{
			// Checked first so an instance without a bag answers false without the getters below
			// creating one through ViewState.
			if ( !IsDataPossible( this ) )
			{
				return false;
			}

			// A bag can hold only empty strings: after Click = "" the count is 1 but every Length
			// is 0, so this still returns false.
			return Initialize.Length > 0 ||
				Click.Length > 0 ||
				Blur.Length > 0 ||
				Focus.Length > 0 ||
				KeyDown.Length > 0 ||
				KeyUp.Length > 0 ||
				MouseDown.Length > 0 ||
				MouseMove.Length > 0 ||
				MouseOut.Length > 0 ||
				MouseUp.Length > 0 ||
				MouseOver.Length > 0 ||
				Paint.Length > 0;
		}

		/// <summary>
		/// Copies one instance of command events to another.
		/// </summary>
		public void Copy( ButtonClientSideEvents evts )
		{
			// When the source is null, has no bag or has an empty one, nothing is copied and this
			// instance keeps its current values rather than being reset.
			if ( !IsDataPossible( evts ) )
			{
				return;
			}

			// Each value passes through the source getter, so all twelve keys are written here,
			// unset or non-string entries becoming empty strings.
			this.Initialize		= evts.Initialize;
			this.Click			= evts.Click;
			this.KeyUp			= evts.KeyUp;
			this.KeyDown		= evts.KeyDown;
			this.Blur			= evts.Blur;
			this.Focus			= evts.Focus;
			this.MouseDown		= evts.MouseDown;
			this.MouseMove		= evts.MouseMove;
			this.MouseOut		= evts.MouseOut;
			this.MouseUp		= evts.MouseUp;
			this.MouseOver		= evts.MouseOver;
			this.Paint			= evts.Paint;
		}

		/// <summary>
		/// Determines if the events even has data.
		/// </summary>
		internal static bool IsDataPossible( ButtonClientSideEvents evts )
		{
			// True only when an instance exists and its bag holds at least one entry; it reads the
			// field, not ViewState, so it never creates a bag.
			return null != evts && 
				null != evts.viewState &&
				0 < evts.viewState.Count;
		}

		internal StateBag ViewState
		{
			get
			{
				// Created on first access; the false argument makes key lookups case-sensitive.
				if ( null == viewState )
				{
					viewState = new StateBag( false );

					// Tracking may have started before the bag existed, so it is applied here so
					// that later sets are marked dirty.
					if ( isTrackingViewState )
					{
						((IStateManager)viewState).TrackViewState();
					}
				}

				return viewState;
			}
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return isTrackingViewState; }
		}


		/// <summary>
		/// Goes through ViewState, so loading creates the bag if needed before the getters read the
		/// loaded entries.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			((IStateManager)ViewState).LoadViewState(savedState);
		}


		/// <summary>
		/// With no bag, null is returned and nothing is saved; no bag is created here.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			return null != viewState ?
				((IStateManager)viewState).SaveViewState() :
				null;
		}


		/// <summary>
		/// Repeated calls return early; when no bag exists yet only the flag is set, and ViewState
		/// applies tracking when it creates the bag.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			if ( isTrackingViewState )
			{
				return;
			}

			isTrackingViewState = true;

			if ( null != viewState )
			{
				((IStateManager)viewState).TrackViewState();
			}
		}

		#endregion IStateManager Members
	}
}
