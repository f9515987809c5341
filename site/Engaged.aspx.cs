/*
 * Shows one opportunity, chosen by the OId query value, to the signed-in user and records what the
 * user decides about it. The first request stores OId and LoadTime in ViewState and runs LoadForm,
 * which fills the lead labels, scripts, reason tree, CRM history and the two queue grids. It then
 * builds the session-held callback and opportunity queues from those grids. Choosing a reason in
 * the tree either saves at once or opens a dialog whose Save or Yes button calls
 * UpdateLeadDetails. That writes the outcome through the BrabeRel core objects, and
 * LoadNewOpporCallBack then redirects to the next queued id or back to the list page. The lookup
 * wrappers all share globalCore, so each one's output has to be read before the next call
 * overwrites it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using Infragistics.Web.UI.GridControls;
using BrabeRel;
using System.Linq;
using Infragistics.WebUI.WebSchedule;
using Infragistics.WebUI.WebSchedule.Common;
using Infragistics.WebUI.Data;

public partial class Engaged : System.Web.UI.Page
{
    /// <summary>
    /// Shared holder for every core call's status string and for the dsglobal, dtglobal, dtglobal1
    /// and htglobal out targets. Each Fill or Get method reads these right after its own call,
    /// because the next wrapper call reuses the same fields.
    /// </summary>
    Global globalCore = new Global();
    Opportunity OpCore = new Opportunity();
    Reason reasonCore = new Reason();
    Presentation PresCore = new Presentation();
    User UserCore = new User();
    Lead LeadCore = new Lead();
    CallCenter CCCore = new CallCenter();
    ZipCode ZipCore = new ZipCode();
    /// <summary>
    /// Gets its activity, resource and variance sources from Session["ds"] in
    /// WebMonthViewMarketer_Load.
    /// </summary>
    Infragistics.WebUI.Data.WebScheduleGenericDataProvider marketerDataProvider = new Infragistics.WebUI.Data.WebScheduleGenericDataProvider();
    Event eventCore = new Event();
    /// <summary>
    /// Survey URL for btnWebLink_Click1. As a plain field it does not survive a postback, so
    /// loadSurveyButton sets it again in every Page_Load, which runs before the click handler.
    /// </summary>
    string redirectTo = "";
    /// <summary>
    /// Set by GetLeadDetails, which runs only on the first, non-postback load.
    /// </summary>
    protected string CustEmail = "";
    public int[] array = new int[1000];
    /// <summary>
    /// Per-request working copies of the queues. FillOppCallbackArray and LoadNewOpporCallBack load
    /// them from Session["listOpp"] and Session["listCallback"] and store them back.
    /// </summary>
    List<int> listOpp = new List<int>();
    List<int> listCallback = new List<int>();
    List<int> CalledOpp = new List<int>();
    DataSet ds;
    /// <summary>
    /// Ids that each queue is rotated to start from. They are kept in Session, and 0 means "not
    /// set" because Convert.ToInt32 turns a missing session value into 0.
    /// </summary>
    int ListOppStart;
    int ListCallBackStart;

    protected System.Web.UI.WebControls.LinkButton lnkbtnPerformance;
    protected System.Web.UI.WebControls.LinkButton lnkbtnEditMarketerProfile;

    /// <summary>
    /// Runs on every request. Full form loading happens only on the first GET; postbacks rely on
    /// ViewState and on the handlers below.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // The handler is attached in code, not in markup, so it must be attached again on every
        // request or postback clicks on btnSaveNote will not be dispatched.
        btnSaveNote.Click +=new ImageClickEventHandler(btnSaveNote_Click);
        if (!Page.IsPostBack)
        {
            listCallback = new List<int>();
            listOpp = new List<int>();
            // Start of the handling time. Handlers later subtract this from the current time of
            // day to get ViewState["Duration"] in whole seconds.
            this.ViewState["LoadTime"] = DateTime.Now.ToLongTimeString();
            // OId must be in the query string; if it is missing, ToString on null throws before
            // anything is loaded.
            this.ViewState["OId"] = Request.QueryString["OId"].ToString();
            LoadForm();
        }
        
            // Runs on postbacks too, so redirectTo is filled before any button event reads it.
            loadSurveyButton();
        
        // Timeout values are read from the core on every request rather than kept in ViewState.
        SetLoadTimOut();
    }

    /// <summary>
    /// Removes parentheses and hyphens, then formats the first run of ten digits. For example
    /// "(555)123-4567" becomes "5551234567" and then "(555) 123-4567". Spaces are not removed, so
    /// an input already formatted with a space has no ten-digit run and comes back as "555
    /// 1234567". An empty input returns empty, and LoadForm relies on that to hide the
    /// alternate-phone caption.
    /// </summary>
    public string FormatUSPhone(string num)
    {
        num = num.Replace("(", "").Replace(")", "").Replace("-", "");
        string FormatPhone = string.Empty;
        string regex = @"(\d{3})(\d{3})(\d{4})";
        FormatPhone = System.Text.RegularExpressions.Regex.Replace(num, regex, "($1) $2-$3");
        return FormatPhone;
    }

    /// <summary>
    /// The order matters. GetLeadDetails must fill lblPhone, lblZip and lblLeadTime before the
    /// phones are formatted and before ShowCallTimeWarning runs. ChkAutoEngage must be set before
    /// FillCallbacksEngage filters on it. Both grids must be bound before FillOppCallbackArray
    /// reads their rows.
    /// </summary>
    protected void LoadForm()
    {
        LoadScriptButtons();
        FillReasonCategories();
        FillCRMTrans();
        // Fills ddlCloser with closers from the user's call center and team. With no user in
        // session, "" is passed for the call center and the same "" goes to GetUserTeamID.
        FillClosers(GetUserCallCentre(Session["UserId"] == null ? "" : Session["UserId"].ToString()), GetUserTeamID(Session["UserId"] == null ? "" : Session["UserId"].ToString()));
        // Session["PresScript"] holds the script text currently shown. The main presentation
        // script is the default, and the Rebuttal, Terms, Closer and Presentation buttons swap it.
        Session["PresScript"] = GetPresentationScript(GetPresentationId(int.Parse(this.ViewState["OId"].ToString())));
        lblPresentationTitle.Text = GetPresentationTitle(GetPresentationId(int.Parse(this.ViewState["OId"].ToString())));
        GetLeadDetails(GetLeadId(int.Parse(this.ViewState["OId"].ToString())));
        lblPhone.Text = FormatUSPhone(lblPhone.Text);
        txtAddPhone.Text = lblPhone.Text;
        // The alternate-phone caption is hidden when the stored number formats to blank. The text
        // box still receives the (empty) formatted value.
        if (FormatUSPhone(lblAltPhone.Text).Trim() == "")
        {
            lblAltPh.Visible = false;
        }
        lblAltPhone.Text = FormatUSPhone(lblAltPhone.Text);
        txtAddAltPhone.Text = lblAltPhone.Text;
        lblMarketer.Text = GetUserFullName(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        lblTeam.Text = GetUserTeam(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        lblCallCenter.Text = GetUserCallCentre(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        lblMTimeZone.Text = GetUserTimeZone(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        txtOppNotes.Text = GetNotes(int.Parse(this.ViewState["OId"].ToString()));
        // Both callback pickers refuse times earlier than this page load. The UTC conversion
        // happens later in GetScheduledCallBack.
        igDTCallBack.MinValue = DateTime.Now;
        igDTCallBack1.MinValue = DateTime.Now;
        // Loads the user's stored auto-engage setting. It decides how the queues are built here
        // and whether LoadNewOpporCallBack advances through them.
        ChkAutoEngage.Checked = IsAutoEngage(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        ShowCallTimeWarning();
        FillOpporEngage("");
        FillCallbacksEngage();
        FillOppCallbackArray();
    }

    /// <summary>
    /// Keeps two navigation queues in Session, callbacks first and then ordinary opportunities. The
    /// first time, they are built from the bound grids. On each page load the current opportunity
    /// is rotated to the front of the queue that holds it and then removed, so each queue's head
    /// becomes the next id to visit. For example, listOpp [10,20,30,40] with OId 30 rotates to
    /// [30,40,10,20], drops 30 to give [40,10,20], and 40 becomes ListOppStart.
    /// </summary>
    private void FillOppCallbackArray()
    {
        if (Session["listCallback"] != null)
        {
            listCallback = (List<int>)Session["listCallback"];
        }
        // A missing or zero session value leaves ListOppStart at its default of 0.
        if (Convert.ToInt32(Session["ListOppStart"]) != 0)
        {
            ListOppStart = Convert.ToInt32(Session["ListOppStart"]);
        }

        if (Session["listOpp"] != null)
        {
            listOpp = (List<int>)Session["listOpp"];
        }
        if (Convert.ToInt32(Session["ListCallBackStart"]) != 0)
        {
            ListCallBackStart = Convert.ToInt32(Session["ListCallBackStart"]);
        }
        //List values in array if Array is Blank     
        if (listCallback.Count == 0)
        {
            // Column 0 of the callbacks grid is read as the opportunity id.
            foreach (GridRecord record in igDGCallBacks.Rows)
            {
                listCallback.Add(Convert.ToInt32(record.Items[0].Value.ToString()));
            }
        }
        if (listOpp.Count == 0)
        {
            foreach (GridRecord record in objGrid.Rows)
            {
                // With auto-engage on, an opportunity whose callback falls later today is left
                // out, so it is not offered before its time.
                if (CallBackBeforeTime(Convert.ToInt32(record.Items[0].Value)) && ChkAutoEngage.Checked)
                {
                    continue;
                }

                // An id already in the callback queue is not added a second time to the
                // opportunity queue.
                if (listCallback.Contains(Convert.ToInt32(record.Items[0].Value)))
                {
                    continue;
                }
                listOpp.Add(Convert.ToInt32(record.Items[0].Value.ToString()));
            }
        }

        // The current id becomes the start of the callback queue if it is there. Otherwise it
        // becomes the opportunity start, even when it is in neither list.
        if (listCallback.Contains(Request.QueryString["OId"] != null ? Convert.ToInt32(Request.QueryString["OId"]) : 0))
        {
            ListCallBackStart = Request.QueryString["OId"] != null ? Convert.ToInt32(Request.QueryString["OId"]) : 0;
        }
        else
        {
            ListOppStart = Request.QueryString["OId"] != null ? Convert.ToInt32(Request.QueryString["OId"]) : 0;
        }
        
        // SetListindex leaves a list in its original order when the start id is not in it, so only
        // the list that holds the current id is rotated.
        listCallback = SetListindex(listCallback, ListCallBackStart);
        listOpp = SetListindex( listOpp, ListOppStart);
        // Removing an id that is not present does nothing, so both removals can be called without
        // checking first.
        listCallback.Remove(Request.QueryString["OId"] != null ? Convert.ToInt32(Request.QueryString["OId"]) : 0);
        listOpp.Remove(Request.QueryString["OId"] != null ? Convert.ToInt32(Request.QueryString["OId"]) : 0);

        // After removal the head is the next id to visit. It is kept as the start so a later
        // rotation can find it.
        if (listOpp.Count > 0)
        {
            ListOppStart = listOpp.ElementAt(0);
        }
        if (listCallback.Count > 0)
        {
            ListCallBackStart = listCallback.ElementAt(0);
        }
        Session["listCallback"] = listCallback;
        Session["ListOppStart"] = ListOppStart;
        Session["listOpp"] = listOpp;
        Session["ListCallBackStart"] = ListCallBackStart;
    }

    /// <summary>
    /// Each script button is shown only when its script text is non-empty. The Closer button also
    /// requires the session user to be a closer.
    /// </summary>
    private void LoadScriptButtons()
    {
        loadSurveyButton();
        string str = GetReubuttalScript(GetPresentationId(int.Parse(this.ViewState["OId"].ToString())));
        if (str != "")
        {
            btnRebuttal.Visible = true;
        }
        else
        {
            btnRebuttal.Visible = false;
        }
        str = GetTermsScript(GetPresentationId(int.Parse(this.ViewState["OId"].ToString())));
        if (str != "")
        {
            btnTerms.Visible = true;
        }
        else
        {
            btnTerms.Visible = false;
        }
        string str1 = GetCloserScript(GetPresentationId(int.Parse(this.ViewState["OId"].ToString())));
        bool isCloser = IsUserCloser(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        if (str1 != "" && isCloser == true)
        {
            btnCloser.Visible = true;
        }
        else
        {
            btnCloser.Visible = false;
        }
    }

    /// <summary>
    /// Returns the out value from the core. The status string is only stored in globalCore.result.
    /// </summary>
    protected bool IsAutoEngage(string Username)
    {
        globalCore.result = "";
        bool IsAutoEngage;
        globalCore.result = UserCore.IsAutoEngage(Username, out IsAutoEngage);
        return IsAutoEngage;
    }

    /// <summary>
    /// strArr holds the URL, caption and a flag in that order. The flag must be a string
    /// Convert.ToBoolean accepts, such as "True" or "False"; otherwise it throws FormatException.
    /// Here the hyperlink is visible only when the flag is true.
    /// </summary>
    private void loadSurveyLink()
    {
        string[] strArr = GetSurveyWebLink(GetPresentationId(int.Parse(this.ViewState["OId"].ToString())));
        if (strArr[0] != "" && strArr[0] != null)
        {
            hlinkWebLink.Text = strArr[1].ToString();
            hlinkWebLink.NavigateUrl = strArr[0].ToString();
            
            if (Convert.ToBoolean(strArr[2]) == true)
            {
                hlinkWebLink.NavigateUrl = strArr[0].ToString() + "&LeadID=" + GetLeadId(GetPresentationId(int.Parse(this.ViewState["OId"].ToString())));
                hlinkWebLink.Visible = true;
            }
            else
            {
                hlinkWebLink.Visible = false;
            }

        }

    }
    /// <summary>
    /// The button is shown whenever a URL exists. The flag only decides whether "&amp;LeadID=" and
    /// the lead id are appended, for example "page?x=1" with lead 42 becomes
    /// "page?x=1&amp;LeadID=42". Because it appends with "&amp;", the stored URL is expected to
    /// already contain a query string.
    /// </summary>
    private void loadSurveyButton()
    {
        string[] strArr = GetSurveyWebLink(GetPresentationId(int.Parse(this.ViewState["OId"].ToString())));
        // A null URL passes the first test but fails the second, so both null and "" hide the
        // button.
        if (strArr[0] != "" && strArr[0] != null)
        {
            btnWebLink.Text = strArr[1].ToString();         
            redirectTo = strArr[0].ToString();
            if (Convert.ToBoolean(strArr[2]) == true)
            {
                redirectTo = strArr[0].ToString() + "&LeadID=" + GetLeadId(int.Parse(this.ViewState["OId"].ToString()));
            }
            btnWebLink.Visible = true;
        }
        else
        {
            btnWebLink.Visible = false;
        }
    }

    /// <summary>
    /// Clears the ViewState copy before the call, so a null dataset leaves no old table behind and
    /// the grid keeps its previous binding. The grid is bound from the ViewState table, which keeps
    /// that table available on postbacks.
    /// </summary>
    protected void FillCRMTrans()
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        this.ViewState["tblCRMTrans"] = null;
        globalCore.result = eventCore.SelectCRMTrans(int.Parse(this.ViewState["OId"].ToString()), Session["UserId"] == null ? "" : Session["UserId"].ToString(), out globalCore.dsglobal);
        if (globalCore.dsglobal != null)
        {
            this.ViewState["tblCRMTrans"] = globalCore.dsglobal.Tables["tblCRMTrans"];
            igDGCRMTrans.DataSource = this.ViewState["tblCRMTrans"];
            igDGCRMTrans.DataBind();
        }
    }

    protected string GetPresentationScript(int PresId)
    {
        // The "" start value is never used, because the callee must assign an out argument.
        // Whatever the core writes is returned whether or not its status reported success.
        string PresScript = "";
        globalCore.result = "";
        globalCore.result = PresCore.GetPresentationScript(PresId, out PresScript);
        return PresScript;
    }

    protected string GetReubuttalScript(int PresId)
    {
        string PresScript = "";
        globalCore.result = "";
        globalCore.result = PresCore.GetPresentationReubuttalScript(PresId, out PresScript);
        return PresScript;
    }

    protected string GetTermsScript(int PresId)
    {
        string PresScript = "";
        globalCore.result = "";
        globalCore.result = PresCore.GetPresentationtermsScript(PresId, out PresScript);
        return PresScript;
    }

    protected string GetCloserScript(int PresId)
    {
        string PresScript = "";
        globalCore.result = "";
        globalCore.result = PresCore.GetPresentationCloserScript(PresId, out PresScript);
        return PresScript;
    }


    /// <summary>
    /// The three array slots are passed directly as out targets, so the core fills URL, caption and
    /// flag in place. Callers then read them by position 0, 1 and 2.
    /// </summary>
    protected string[] GetSurveyWebLink(int PresId)
    {
        string[] resultstr = new string[3];
        resultstr[0] = "";
        resultstr[1] = "";
        resultstr[2] = "";
        globalCore.result = "";
        globalCore.result = PresCore.GetSurveyWeblink(PresId, out resultstr[0], out resultstr[1], out resultstr[2]);
        return resultstr;
    }

    protected string GetCampaignID(int PresId)
    {
        string CampaignID = "";
        globalCore.result = "";
        globalCore.result = PresCore.GetCampaignId(PresId, out CampaignID);
        return CampaignID;
    }

    protected string GetPresentationTitle(int PresId)
    {
        string PresTitle = "";
        globalCore.result = "";
        globalCore.result = PresCore.GetPresentationTitle(PresId, out PresTitle);
        return PresTitle;
    }

    /// <summary>
    /// Most presentation-level lookups on this page start from this call, and it is made again each
    /// time rather than cached, so every use means a separate core query.
    /// </summary>
    protected int GetPresentationId(int OppID)
    {
        int PresId = 0;
        globalCore.result = "";
        globalCore.result = OpCore.GetPresentationId(OppID, out PresId);
        return PresId;
    }

    protected string GetOfferFamily(int OppID)
    {
        string OfferFamily = "";
        globalCore.result = "";
        globalCore.result = OpCore.GetOfferFamily(OppID, out OfferFamily);
        return OfferFamily;
    }

    protected string GetClientName(string ClientID)
    {
        string ClientName = "";
        globalCore.result = "";
        globalCore.result = OpCore.GetClientName(ClientID, out ClientName);
        return ClientName;
    }

    /// <summary>
    /// Takes the name of a key counter and returns the next value as a string. UpdateLeadDetails
    /// int.Parses it, so the value must be numeric.
    /// </summary>
    protected string GetNextId(string BRIBERIXAlertID)
    {
        string NextID = "";
        globalCore.result = "";
        globalCore.result = OpCore.GetNextId(BRIBERIXAlertID, out NextID);
        return NextID;
    }

    protected string GetCompany(string CallCenter)
    {
        string Company = "";
        globalCore.result = "";
        globalCore.result = CCCore.GetCompany(CallCenter, out Company);
        return Company;
    }

    /// <summary>
    /// UpdateLeadDetails creates an alert record only when this returns 0, so at most one alert is
    /// added from this page for each opportunity.
    /// </summary>
    protected int GetDRFAlertOpp(int OppID)
    {
        int DRFAlert = 0;
        globalCore.result = "";
        globalCore.result = OpCore.GetDRFAlertOpp(OppID, out DRFAlert);
        return DRFAlert;
    }


    /// <summary>
    /// A new id is fetched right before each AddCRMTrans call, so each history row gets its own id.
    /// </summary>
    protected int GetCRMInsertId()
    {
        int intCRMId = 0;
        globalCore.result = "";
        globalCore.result = OpCore.GetCRMInsertId(out intCRMId);
        return intCRMId;
    }

    /// <summary>
    /// Notes are loaded into txtOppNotes on first load and saved back through
    /// UpdateOpportunityDetails or UpdateOpportunityNotes.
    /// </summary>
    protected string GetNotes(int OppID)
    {
        string Notes = "";
        globalCore.result = "";
        globalCore.result = OpCore.GetNotes(OppID, out Notes);
        return Notes;
    }


    protected int GetLeadId(int OppID)
    {
        int LeadID = 0;
        globalCore.result = "";
        globalCore.result = OpCore.GetLeadId(OppID, out LeadID);
        return LeadID;
    }

    protected string GetCustId(int OppID)
    {
        string CustomerId = "";
        globalCore.result = "";
        globalCore.result = OpCore.GetCustomerId(OppID, out CustomerId);
        return CustomerId;
    }

    protected string GetClientId(int LeadID)
    {
        string ClientId = "";
        globalCore.result = "";
        globalCore.result = LeadCore.GetClientId(LeadID, out ClientId);
        return ClientId;
    }

    protected string GetDispositionLabel(int DispositionID)
    {
        string DispLabel = "";
        globalCore.result = "";
        globalCore.result = reasonCore.GetDispositionLabel(DispositionID, out DispLabel);
        return DispLabel;
    }

    protected string GetReason(int ReasonID)
    {
        string Reason = "";
        globalCore.result = "";
        globalCore.result = reasonCore.GetReason(ReasonID, out Reason);
        return Reason;
    }

    protected bool IsConsiderContactByReason(int ReasonID)
    {
        bool ISContacted = false;
        globalCore.result = "";
        globalCore.result = reasonCore.ISConsiderContactByReasonID(ReasonID, out ISContacted);
        return ISContacted;
    }

    /// <summary>
    /// Makes the same reasonCore.GetReasonId call as GetReasonId further down.
    /// </summary>
    protected int GetReasonID(string Reason)
    {
        int Id = 0;
        globalCore.result = "";
        globalCore.result = reasonCore.GetReasonId(Reason, out Id);
        return Id;
    }

    /// <summary>
    /// Returns the reason text of the opportunity's latest event. ShowCallTimeWarning turns that
    /// text back into an id with GetReasonId.
    /// </summary>
    protected string GetLastReason(int OpportunityID)
    {
        string Reason = "";
        globalCore.result = "";
        globalCore.result = eventCore.GetLastReason(OpportunityID, out Reason);
        return Reason;
    }

    /// <summary>
    /// Each key read here must be present with a non-null value, because ToString is called on it
    /// directly. The returned Phone and AltPhone are raw and LoadForm formats them afterwards.
    /// </summary>
    protected void GetLeadDetails(int LeadId)
    {
        globalCore.result = "";
        globalCore.htglobal = null;
        globalCore.result = LeadCore.GetLeadDetails(LeadId, out globalCore.htglobal);
        lblName.Text = globalCore.htglobal["Name"].ToString();
        // The customer id is shown with a leading comma, so id 123 renders as ",123" next to the
        // name label.
        lblCustomerID.Text = "," + globalCore.htglobal["CustomerID"].ToString();
        lblAddress1.Text = globalCore.htglobal["Address1"].ToString();
        lblAddress2.Text = globalCore.htglobal["Address2"].ToString();
        lblCity.Text = globalCore.htglobal["City"].ToString();
        lblState.Text = globalCore.htglobal["State"].ToString();
        lblZip.Text = globalCore.htglobal["Zip"].ToString();
        lblPhone.Text = globalCore.htglobal["Phone"].ToString();
        lblAltPhone.Text = globalCore.htglobal["AltPhone"].ToString();
        CustEmail =  globalCore.htglobal["Email"].ToString();
        lblLeadZone.Text = globalCore.htglobal["LeadZone"].ToString();
        lblLeadTime.Text = globalCore.htglobal["LeadTime"].ToString();
    }

    protected string GetCloserbyLead(int LeadID)
    {
        string CloserId = "";
        globalCore.result = "";
        globalCore.result = LeadCore.GetCloserbyLeadID(LeadID, out CloserId);
        return CloserId;
    }

    protected string GetUserFullName(string UserId)
    {
        string FName = "";
        globalCore.result = "";
        globalCore.result = UserCore.GetUserFullName(UserId, out FName);
        return FName;
    }

    /// <summary>
    /// Returns the id unchanged, so every "user name" passed to the core on this page is the
    /// session UserId.
    /// </summary>
    protected string GetUserName(string UserId)
    {
        return UserId;
    }

    protected string GetUserTimeZone(string UserId)
    {
        string timezone = "";
        globalCore.result = "";
        globalCore.result = UserCore.GetUserTimeZone(UserId, out timezone);
        return timezone;
    }

    protected string GetUserTime(string UserId)
    {
        string UserTime = "";
        globalCore.result = "";
        globalCore.result = UserCore.GetUserTime(UserId, out UserTime);
        return UserTime;
    }

    protected string GetUserCallCentre(string UserId)
    {
        string Callcentre = "";
        globalCore.result = "";
        globalCore.result = UserCore.GetUserCallCenter(UserId, out Callcentre);
        return Callcentre;
    }

    protected string GetUserTeam(string UserId)
    {
        string Team = "";
        globalCore.result = "";
        globalCore.result = UserCore.GetUserTeam(UserId, out Team);
        return Team;
    }

    protected int GetUserTeamID(string UserId)
    {
        int TeamId = 0;
        globalCore.result = "";
        globalCore.result = UserCore.GetUserTeamID(UserId, out TeamId);
        return TeamId;
    }

    /// <summary>
    /// Converts a picker time, taken as local to the lead's zip code, into a UTC string for
    /// storage. It subtracts the zip's UTC offset, plus one more hour while DST is on. For example,
    /// 14:00 at offset -5 with DST on becomes 13:00 and then 18:00, returned as "yyyy-MM-dd
    /// HH:mm:ss". GetDTimeUTCtoDTimebyZip does the reverse.
    /// </summary>
    protected string GetScheduledCallBack(string DTValue)
    {

        // DTValue is the picker value's ToString, parsed with the current culture.
        DateTime datevalue = DateTime.Parse(DTValue);       
        float zipcodeUtc = GetZipCodeUTC(lblZip.Text);
        bool OnDst = IsDSTOn(GetDST(lblZip.Text), GetDSTOn(), GetDSTOff());
        string retvalue = "";
        if (OnDst)
        {
            retvalue = datevalue.AddHours(-1).AddHours(-zipcodeUtc).ToString("yyyy-MM-dd HH:mm:ss");            
        }
        else
        {
            retvalue = datevalue.AddHours(-zipcodeUtc).ToString("yyyy-MM-dd HH:mm:ss");            
        }
        return retvalue;      
    }

    /// <summary>
    /// Call center opening and closing times come back as "HHmm" strings, which btnSave_Click
    /// parses with ParseExact.
    /// </summary>
    protected string GetCCSTime(string CallCenter)
    {
        string stime = "";
        globalCore.result = "";
        globalCore.result = CCCore.GetSTime(CallCenter, out stime);
        return stime;
    }

    protected string GetCCETime(string CallCenter)
    {
        string etime = "";
        globalCore.result = "";
        globalCore.result = CCCore.GetETime(CallCenter, out etime);
        return etime;
    }

    protected string GetCCZipCode(string CallCenter)
    {
        string zip = "";
        globalCore.result = "";
        globalCore.result = CCCore.GetZipCode(CallCenter, out zip);
        return zip;
    }

    protected float GetZipCodeUTC(string ZipCode)
    {
        float utc = 0;
        globalCore.result = "";
        globalCore.result = ZipCore.GetUTC(ZipCode, out utc);
        return utc;
    }

    /// <summary>
    /// The global allowed calling window, also in "HHmm". ShowCallTimeWarning and btnSave_Click
    /// compare it as plain integers, so "0800" is 800.
    /// </summary>
    protected string GetCRMSTime()
    {
        string stime = "";
        globalCore.result = "";
        globalCore.result = CCCore.GetCRMSTime(out stime);
        return stime;
    }

    protected string GetCRMETime()
    {
        string etime = "";
        globalCore.result = "";
        globalCore.result = CCCore.GetCRMETime(out etime);
        return etime;
    }

    /// <summary>
    /// Returns the strings "True" or "False" because UpdateOpportunityDetails takes the status as
    /// text. UpdateLeadDetails also compares the result with "True" to pick the history code.
    /// </summary>
    protected string GetOpStatus()
    {
        string OpStaus;
        if (chkOPStatus.Checked == true)
        {
            OpStaus = "True";
        }
        else
        {
            OpStaus = "False";
        }
        return OpStaus;
    }

    /// <summary>
    /// SelectedItem is null when ddlCloser has no items, so this throws if no closers were bound.
    /// </summary>
    protected string GetCloser()
    {
        string StrCloser = "";
        StrCloser = ddlCloser.SelectedItem.Value;
        return StrCloser;
    }

    /// <summary>
    /// The warning fires one minute before the timeout, so a 20-minute timeout warns at 19 minutes.
    /// The expiry then redirects to the login page with logout=true.
    /// </summary>
    private void SetLoadTimOut()
    {
        Timeout1.AboutToTimeoutMinutes = GetCRMETimeOut() - 1;
        Timeout1.TimeoutMinutes = GetCRMETimeOut();
        Timeout1.TimeoutURL = "Login.aspx?logout=true";
    }

    protected float GetCRMETimeOut()
    {
        float etimeout = 0.0f;
        globalCore.result = "";
        globalCore.result = CCCore.GetCRMTimeOut(out etimeout);
        return etimeout;
    }

    /// <summary>
    /// Binds all users of a call center into the same ddlCloser that FillClosers fills with team
    /// closers. Whichever binds last decides the list.
    /// </summary>
    protected void FillUsers(string CallCenter)
    {

        globalCore.result = "";
        globalCore.dsglobal = null;

        globalCore.result = CCCore.SelectUsers(CallCenter, out globalCore.dsglobal);
        if (globalCore.dsglobal != null)
        {
            ddlCloser.DataSource = globalCore.dsglobal.Tables["tblUser"];
            ddlCloser.DataTextField = "Name";
            ddlCloser.DataValueField = "UserId";
            ddlCloser.DataBind();
        }


    }


    protected void FillClosers(string CallCentre, int TeamID)
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        globalCore.result = CCCore.GetClosersByTeamNCallcenter(CallCentre, TeamID,out globalCore.dsglobal);
        if (globalCore.dsglobal != null)
        {
            ddlCloser.DataSource = globalCore.dsglobal.Tables["tblUser"];
            ddlCloser.DataTextField = "Name";
            ddlCloser.DataValueField = "UserId";
            ddlCloser.DataBind();
        }
    }

    /// <summary>
    /// CommandArgument must be the integer id of a CRM transaction. The details dialog is opened
    /// before its labels are filled.
    /// </summary>
    protected void igDGCRMTrans_ItemCommand(object sender, HandleCommandEventArgs e)
    {
        if (e.CommandName == "Details")
        {
            igCRMTransDetailsDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            GetCRMTransDetails(int.Parse(e.CommandArgument.ToString()));
        }
    }

    protected int GetDispositionId(string DispLabel)
    {
        int Id = 0;
        globalCore.result = "";
        globalCore.result = reasonCore.GetDispositionId(DispLabel, out Id);
        return Id;
    }

    protected int GetReasonId(string ReasonLabel)
    {
        int Id = 0;
        globalCore.result = "";
        globalCore.result = reasonCore.GetReasonId(ReasonLabel, out Id);
        return Id;
    }

    /// <summary>
    /// Values that hold several parts separated by "|" are shown one part per line; phone updates,
    /// for instance, are stored as "old|new". The disposition and reason ids are then looked up
    /// again from the label texts just set.
    /// </summary>
    protected void GetCRMTransDetails(int CRMTransId)
    {

        globalCore.result = "";
        globalCore.htglobal = null;
        globalCore.result = eventCore.SelectCRMTransDetails(CRMTransId, out globalCore.htglobal);
        lblDispCaption.Text = globalCore.htglobal["DispLabel"].ToString().Replace("|", "<br/>");
        lblDisp.Text = globalCore.htglobal["Disposition"].ToString().Replace("|", "<br/>");
        lblReasonCaption.Text = globalCore.htglobal["ReasonLabel"].ToString();
        lblReason.Text = globalCore.htglobal["Reason"].ToString();
        lblCallCenter1.Text = globalCore.htglobal["CCId"].ToString();
        lblCreatedOn.Text = globalCore.htglobal["CreatedOn"].ToString();
        lblCreatedby.Text = globalCore.htglobal["CreatedBy"].ToString();
        lblDispID.Text = GetDispositionId(lblDisp.Text).ToString();
        lblReasonId.Text = GetReasonId(lblReason.Text).ToString();

    }

    /// <summary>
    /// Builds the reason tree with each category as a parent node valued by CategoryId and its
    /// reasons as child nodes valued by ReasonId. Category 1 is left out when the presentation does
    /// not let marketers sell, unless the user is a closer.
    /// </summary>
    protected void FillReasonCategories()
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        // The categories go into dtglobal, and the inner loop uses dtglobal1, so fetching reasons
        // does not overwrite the table being iterated.
        globalCore.result = reasonCore.SelectReasonCategories(out globalCore.dtglobal);
        bool CanSell=CheckMarketerCanSell(GetPresentationId(int.Parse(this.ViewState["OId"].ToString())));
        if (globalCore.dtglobal != null)
        {
            for (int i = 0; i <= globalCore.dtglobal.Rows.Count - 1; i++)
            {
                string CatId = globalCore.dtglobal.Rows[i]["CategoryId"].ToString();
                string Catname = globalCore.dtglobal.Rows[i]["Category"].ToString();
                if (CatId == "1" && CanSell == false)
                {
                    // The empty branch lets closers fall through and still get category 1.
                    if (IsUserCloser(Session["UserId"] == null ? "" : Session["UserId"].ToString()))
                    {
                        
                    }
                    else
                    {
                        continue;
                    }
                }
                    TreeNode tnParent = new TreeNode(Catname, CatId);
                    globalCore.result = reasonCore.SelectReasons(int.Parse(CatId), out globalCore.dtglobal1);

                    // A category with no reasons is still added, as a parent with no children.
                    if (globalCore.dtglobal1 != null && globalCore.dtglobal1.Rows.Count>0)
                    {
                        for (int z = 0; z <= globalCore.dtglobal1.Rows.Count - 1; z++)
                        {
                            string RId = globalCore.dtglobal1.Rows[z]["ReasonId"].ToString();
                            string Reason = globalCore.dtglobal1.Rows[z]["Reason"].ToString();
                            TreeNode tn1 = new TreeNode(Reason, RId);
                            tnParent.ChildNodes.Add(tn1);
                        }
                    }
                    tnParent.ExpandAll();

                    tvReasons.Nodes.Add(tnParent);
                
            }
        }
    }

    /// <summary>
    /// A top-level node gives PId from its own value and CId 0. A child gives PId from its parent
    /// and CId from itself. The checks run in order, so parent 1 wins over any child. For example,
    /// child 7 under parent 3 opens the callback panel (type 2), and child 13 opens the status
    /// panel (type 5). Only choices that match none of these save at once.
    /// </summary>
    protected void tvReasons_SelectedNodeChanged(object sender, EventArgs e)
    {

        if (tvReasons.SelectedNode.Parent == null)
        {
            // Node values must parse as integers or int.Parse throws.
            ViewState["PId"] = int.Parse(tvReasons.SelectedNode.Value);
            ViewState["CId"] = 0;
        }
        else
        {
            ViewState["PId"] = int.Parse(tvReasons.SelectedNode.Parent.Value);
            ViewState["CId"] = int.Parse(tvReasons.SelectedNode.Value);
        }

        if (int.Parse(ViewState["PId"].ToString()) == 1)
        {
            igDetailsDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            ShowHideIgDetailsDialog(1);
            return;
        }
        else if (int.Parse(ViewState["PId"].ToString()) == 4)
        {
            // Category 4 only shows a confirmation here. btnDNCWarnYes_Click does the save and
            // btnDNCWarnNo_Click skips it.
            WebDialogWarningDNC.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            return;
        }
        else if (int.Parse(ViewState["CId"].ToString()) == 7)
        {
            igDetailsDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            ShowHideIgDetailsDialog(2);
            return;
        }
        else if (int.Parse(ViewState["CId"].ToString()) == 8)
        {
            igDetailsDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            ShowHideIgDetailsDialog(3);
            return;
        }
        else if (int.Parse(ViewState["CId"].ToString()) == 13 || int.Parse(ViewState["CId"].ToString()) == 14 || int.Parse(ViewState["CId"].ToString()) == 15)
        {
            igDetailsDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            ShowHideIgDetailsDialog(5);
            return;
        }
            // Duration in whole seconds since LoadTime; for example a load at 10:00:00 and a
            // choice at 10:02:05 store "125". UpdateLeadDetails int.Parses this value for the
            // history rows.
            ViewState["CurrentTime"] = DateTime.Now.ToLongTimeString();
            TimeSpan duration = new TimeSpan();
            duration = DateTime.Parse(ViewState["CurrentTime"].ToString()) - DateTime.Parse(ViewState["LoadTime"].ToString());
            ViewState["Duration"] = duration.TotalSeconds.ToString();
            UpdateLeadDetails();
    }

    /// <summary>
    /// Hides all four panels and then shows only the one for Type. Any value other than 1, 2, 3 or
    /// 5 leaves them all hidden. btnSave_Click uses which panel is visible to choose its path.
    /// </summary>
    protected void ShowHideIgDetailsDialog(int Type)
    {
        panelamount.Visible = false;
        panelcallback.Visible = false;
        panelcallbackcloser.Visible = false;
        panelOpStatus.Visible = false;
        if (Type == 1)
        {
            panelamount.Visible = true;
        }
        else if (Type == 2)
        {
            panelcallback.Visible = true;
        }
        else if (Type == 3)
        {
            panelcallbackcloser.Visible = true;
        }
        else if (Type == 5)
        {
            panelOpStatus.Visible = true;
            // The status panel starts checked, so saving without touching it stores "True".
            chkOPStatus.Checked = true;
        }
    }

    /// <summary>
    /// Saves the outcome chosen in the tree. It uses ViewState PId as the disposition and CId as
    /// the reason, and needs ViewState Duration to be set already. Disposition 1 records the
    /// amount, a history row and, once per opportunity, an alert row, then shows the print prompt
    /// and does not move on. Any non-zero reason then updates the contacted flag. Dispositions 2 to
    /// 5 each update the opportunity, add a history row with their own code and call
    /// LoadNewOpporCallBack, which redirects.
    /// </summary>
    protected void UpdateLeadDetails()
    {
        // Does nothing until a tree node has been chosen in this page's ViewState.
        if (ViewState["PId"] != null)
        {
            int DispID = int.Parse(ViewState["PId"].ToString());
            int ReasonId = int.Parse(ViewState["CId"].ToString());
            string DispLabel = GetDispositionLabel(DispID);
            globalCore.result = "";
            globalCore.retint = 0;

            if (DispID == 1)
            {
                if (IsUserCloser(Session["UserId"] == null ? "" : Session["UserId"].ToString()))
                {
                    // txtAmount must hold a number, since float.Parse throws on blank or other
                    // text. The user id is saved with the amount only when the user is a closer;
                    // otherwise "" is passed.
                    globalCore.result = OpCore.UpdateOpportunityDetails(int.Parse(ViewState["OId"].ToString()), "False", DispID, ReasonId, float.Parse(txtAmount.Text), GetUserName(Session["UserId"] == null ? "" : Session["UserId"].ToString()), DateTime.UtcNow.ToString(), txtOppNotes.Text, out globalCore.retint);
                }
                else
                {
                    globalCore.result = OpCore.UpdateOpportunityDetails(int.Parse(ViewState["OId"].ToString()), "False", DispID, ReasonId, float.Parse(txtAmount.Text), "", DateTime.UtcNow.ToString(), txtOppNotes.Text, out globalCore.retint);
                }

                globalCore.result = OpCore.AddCRMTrans(GetCRMInsertId(), GetLeadId(int.Parse(ViewState["OId"].ToString())), GetCustId(int.Parse(ViewState["OId"].ToString())), int.Parse(ViewState["OId"].ToString()), GetUserCallCentre(Session["UserId"] == null ? "" : Session["UserId"].ToString()), 103, "Pending", DispLabel, txtAmount.Text, GetUserName(Session["UserId"] == null ? "" : Session["UserId"].ToString()), DateTime.UtcNow.ToString(), int.Parse(ViewState["Duration"].ToString()), out globalCore.retint);
                //Update DRF Alert

                if (GetDRFAlertOpp(int.Parse(ViewState["OId"].ToString())) == 0)
                {
                    globalCore.result = LeadCore.GetLeadAllDetails(GetLeadId(int.Parse(ViewState["OId"].ToString())), out globalCore.htglobal);
                    BrabeRel.Opportunity.DRFAlertTbl DRFActTBL;
                    // The alert row is built field by field. Lead-level fields such as team id,
                    // client, company and contact come from GetLeadAllDetails, and user-level
                    // fields from the session user.
                    DRFActTBL.vBRIBERIXAlertID = int.Parse(GetNextId("BRIBERIXAlertID"));
                    DRFActTBL.vOpportunityID = int.Parse(ViewState["OId"].ToString());
                    DRFActTBL.vLeadID = GetLeadId(int.Parse(ViewState["OId"].ToString()));
                    DRFActTBL.vCustomerID = GetCustId(int.Parse(ViewState["OId"].ToString()));
                    DRFActTBL.vCallCenterID = GetUserCallCentre(Session["UserId"] == null ? "" : Session["UserId"].ToString());
                    DRFActTBL.vCallCenter = GetCompany(lblCallCenter.Text);
                    DRFActTBL.vTeamID =  int.Parse(globalCore.htglobal["TeamID"].ToString());
                    DRFActTBL.vTeam = GetUserTeam(Session["UserId"] == null ? "" : Session["UserId"].ToString());
                    DRFActTBL.vClientID = globalCore.htglobal["ClientID"].ToString();
                    DRFActTBL.vClientName = GetClientName(globalCore.htglobal["ClientID"].ToString());
                    DRFActTBL.vCampaignID = GetCampaignID(GetPresentationId(int.Parse(ViewState["OId"].ToString())));
                    DRFActTBL.vLeadType = globalCore.htglobal["LeadType"].ToString();
                    DRFActTBL.vCloser = GetUserName(Session["UserId"] == null ? "" : Session["UserId"].ToString());
                    DRFActTBL.vCloserName = GetUserFullName(Session["UserId"] == null ? "" : Session["UserId"].ToString());
                    DRFActTBL.vUserId = Session["UserId"].ToString();
                    DRFActTBL.vMarketerName = GetUserFullName(Session["UserId"] == null ? "" : Session["UserId"].ToString());
                    DRFActTBL.vPresentationID = GetPresentationId(int.Parse(ViewState["OId"].ToString()));
                    DRFActTBL.vTitle = GetPresentationTitle(GetPresentationId(int.Parse(ViewState["OId"].ToString())));
                    DRFActTBL.vOfferFamily = GetOfferFamily(int.Parse(ViewState["OId"].ToString()));
                    DRFActTBL.vAmount = txtAmount.Text;
                    DRFActTBL.vCompany = globalCore.htglobal["Company"].ToString();
                    DRFActTBL.vSalutation = globalCore.htglobal["Salutation"].ToString();
                    DRFActTBL.vFirstName = globalCore.htglobal["FirstName"].ToString();
                    DRFActTBL.vMI = globalCore.htglobal["MI"].ToString();
                    DRFActTBL.vLastName = globalCore.htglobal["LastName"].ToString();
                    DRFActTBL.vPhone = globalCore.htglobal["Phone"].ToString();
                    DRFActTBL.vEmail = globalCore.htglobal["Email"].ToString();
                    DRFActTBL.vTimeZone = globalCore.htglobal["TimeZone"].ToString();
                    DRFActTBL.vDuration = int.Parse(ViewState["Duration"].ToString());
                    DRFActTBL.vStatus = "Pending";
                    DRFActTBL.vCreatedOn = DateTime.UtcNow;
                    DRFActTBL.vCreatedBy = GetUserName(Session["UserId"] == null ? "" : Session["UserId"].ToString());
                    globalCore.result = OpCore.AddDRFAlertDetails(DRFActTBL, out globalCore.retint);
                }
                // The prompt text uses the label of disposition 1. Clicking Yes or No on the
                // dialog later continues to the report or to the next opportunity.
                lblPrintSaleReport.Text = "Congratulations on Your " + GetDispositionLabel(1) + "!" + " \n" + " View printable details?  Y/N";
                
                WebDialogPrintingSales.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
            }


            // For disposition 1 with a child reason this block still runs UpdateContacted, but
            // none of the branches below match.
            if (ReasonId != 0)
            {
                string ReasonLabel = GetReason(ReasonId);
                UpdateContacted(ReasonId);

                if (DispID == 2)
                {
                    globalCore.result = OpCore.UpdateOpportunityDetails(int.Parse(ViewState["OId"].ToString()), "False", DispID, ReasonId, DateTime.UtcNow.ToString(), txtOppNotes.Text, out globalCore.retint);
                    globalCore.result = OpCore.AddCRMTrans(GetCRMInsertId(), GetLeadId(int.Parse(ViewState["OId"].ToString())), GetCustId(int.Parse(ViewState["OId"].ToString())), int.Parse(ViewState["OId"].ToString()), GetUserCallCentre(Session["UserId"] == null ? "" : Session["UserId"].ToString()), 104, "Pending", DispLabel, ReasonLabel, GetUserName(Session["UserId"] == null ? "" : Session["UserId"].ToString()), DateTime.UtcNow.ToString(), int.Parse(ViewState["Duration"].ToString()), out globalCore.retint);
                    LoadNewOpporCallBack();
                }
                else if (DispID == 3)
                {
                    //Scheduled Call Backs
                    if (ReasonId == 7)
                    {
                        // Reason 7 stores the lead-local time from igDTCallBack, converted to UTC,
                        // with no closer. Reason 8 stores the closer picked in ddlCloser together
                        // with igDTCallBack1.
                        globalCore.result = OpCore.UpdateOpportunityDetails(int.Parse(ViewState["OId"].ToString()), "True", DispID, ReasonId, "", GetScheduledCallBack(igDTCallBack.Value.ToString()), DateTime.UtcNow.ToString(), txtOppNotes.Text, out globalCore.retint);
                    }
                    else if (ReasonId == 8)
                    {
                        globalCore.result = OpCore.UpdateOpportunityDetails(int.Parse(ViewState["OId"].ToString()), "True", DispID, ReasonId, GetCloser(), GetScheduledCallBack(igDTCallBack1.Value.ToString()), DateTime.UtcNow.ToString(), txtOppNotes.Text, out globalCore.retint);
                    }
                    else
                    {
                        globalCore.result = OpCore.UpdateOpportunityDetails(int.Parse(ViewState["OId"].ToString()), "True", DispID, ReasonId, DateTime.UtcNow.ToString(), txtOppNotes.Text, out globalCore.retint);
                    }
                    
                    globalCore.result = OpCore.AddCRMTrans(GetCRMInsertId(), GetLeadId(int.Parse(ViewState["OId"].ToString())), GetCustId(int.Parse(ViewState["OId"].ToString())), int.Parse(ViewState["OId"].ToString()), GetUserCallCentre(Session["UserId"] == null ? "" : Session["UserId"].ToString()), 105, "Pending", DispLabel, ReasonLabel, GetUserName(Session["UserId"] == null ? "" : Session["UserId"].ToString()), DateTime.UtcNow.ToString(), int.Parse(ViewState["Duration"].ToString()), out globalCore.retint);
                        LoadNewOpporCallBack();
                }
                else if (DispID == 4)
                {
                    // An empty format string makes DateTime.ToString use its default general
                    // format, the same as the parameterless calls in the other branches.
                    globalCore.result = OpCore.UpdateOpportunityDetails(int.Parse(ViewState["OId"].ToString()), "False", DispID, ReasonId, DateTime.UtcNow.ToString(""), txtOppNotes.Text, out globalCore.retint);
                    globalCore.result = OpCore.AddCRMTrans(GetCRMInsertId(), GetLeadId(int.Parse(ViewState["OId"].ToString())), GetCustId(int.Parse(ViewState["OId"].ToString())), int.Parse(ViewState["OId"].ToString()), GetUserCallCentre(Session["UserId"] == null ? "" : Session["UserId"].ToString()), 106, "Pending", DispLabel, ReasonLabel, GetUserName(Session["UserId"] == null ? "" : Session["UserId"].ToString()), DateTime.UtcNow.ToString(), int.Parse(ViewState["Duration"].ToString()), out globalCore.retint);
                    // Spaces are stripped as well, because FormatUSPhone output contains one. For
                    // example "(555) 123-4567" is stored as "5551234567".
                    string strphone = lblPhone.Text.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "");
                    globalCore.result = LeadCore.AddDNC(GetLeadId(int.Parse(ViewState["OId"].ToString())), GetClientId(GetLeadId(int.Parse(ViewState["OId"].ToString()))), GetCampaignID(GetPresentationId(int.Parse(ViewState["OId"].ToString()))), strphone, DateTime.UtcNow.ToString(), out globalCore.retint);
                    // After the number is added to the do-not-call list, the lead's status is set
                    // to "False".
                    globalCore.result = LeadCore.UpdateLeadStatus(GetLeadId(int.Parse(ViewState["OId"].ToString())), "False", out globalCore.retint);
                    LoadNewOpporCallBack();
                }
                else if (DispID == 5)
                {
                    globalCore.result = OpCore.UpdateOpportunityDetails(int.Parse(ViewState["OId"].ToString()), GetOpStatus(), DispID, ReasonId, DateTime.UtcNow.ToString(), txtOppNotes.Text, out globalCore.retint);
                    // The checkbox decides between history code 107 and 108, matching the status
                    // string just saved.
                    if (GetOpStatus() == "True")
                    {
                        globalCore.result = OpCore.AddCRMTrans(GetCRMInsertId(), GetLeadId(int.Parse(ViewState["OId"].ToString())), GetCustId(int.Parse(ViewState["OId"].ToString())), int.Parse(ViewState["OId"].ToString()), GetUserCallCentre(Session["UserId"] == null ? "" : Session["UserId"].ToString()), 107, "Pending", DispLabel, ReasonLabel, GetUserName(Session["UserId"] == null ? "" : Session["UserId"].ToString()), DateTime.UtcNow.ToString(), int.Parse(ViewState["Duration"].ToString()), out globalCore.retint);
                    }
                    else
                    {
                        globalCore.result = OpCore.AddCRMTrans(GetCRMInsertId(), GetLeadId(int.Parse(ViewState["OId"].ToString())), GetCustId(int.Parse(ViewState["OId"].ToString())), int.Parse(ViewState["OId"].ToString()), GetUserCallCentre(Session["UserId"] == null ? "" : Session["UserId"].ToString()), 108, "Pending", DispLabel, ReasonLabel, GetUserName(Session["UserId"] == null ? "" : Session["UserId"].ToString()), DateTime.UtcNow.ToString(), int.Parse(ViewState["Duration"].ToString()), out globalCore.retint);
                    }
                    LoadNewOpporCallBack();
                }
            }
        }
    }

    /// <summary>
    /// Only ever sets the flag to true. A reason the core does not count as a contact leaves the
    /// stored flag as it was.
    /// </summary>
    private void UpdateContacted(int ReasonID)
    {
        bool iscontacted = IsConsiderContactByReason(ReasonID);
        if (iscontacted == true)
        {
            globalCore.result = OpCore.UpdateIsContacted(int.Parse(ViewState["OId"].ToString()), iscontacted, out globalCore.retint);
        }
    }

    /// <summary>
    /// Validates a scheduled callback time before saving. First it checks the raw picker time
    /// against the global window; then it checks the time, shifted by the lead's zip offset,
    /// against the call center hours shifted into the same frame. Failing either check shows a
    /// warning and waits for btnYes_Click or btnNo_Click. Panels without a picker save at once.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        ViewState["CurrentTime"] = DateTime.Now.ToLongTimeString();
        TimeSpan duration = new TimeSpan();
        duration = DateTime.Parse(ViewState["CurrentTime"].ToString()) - DateTime.Parse(ViewState["LoadTime"].ToString());
        ViewState["Duration"] = duration.TotalSeconds.ToString();

        string fromtimeCC = GetCCSTime(lblCallCenter.Text);
        string totimeCC = GetCCETime(lblCallCenter.Text);
        string fromtimeCRM = GetCRMSTime();
        string totimeCRM = GetCRMETime();
        float ccZipUtc = GetZipCodeUTC(GetCCZipCode(lblCallCenter.Text));        
            // Converts the call center hours into the shifted frame. For example, 0800 to 2000 at
            // offset -5 become "1300" and "0100".
            string fromtimeCCUtc = DateTime.ParseExact(fromtimeCC, "HHmm", System.Globalization.CultureInfo.InvariantCulture).AddHours(-ccZipUtc).ToString("HHmm");
            string totimeCCUtc = DateTime.ParseExact(totimeCC, "HHmm", System.Globalization.CultureInfo.InvariantCulture).AddHours(-ccZipUtc).ToString("HHmm");
            // When the closing time wraps past midnight it is moved into the next day, so "0100"
            // becomes 2500 and the window 1300 to 2500 stays ordered.
            if (int.Parse(fromtimeCCUtc) > int.Parse(totimeCCUtc))
            {
                totimeCCUtc = (2400 + int.Parse(totimeCCUtc)).ToString();
            }

            // ccZipUtc is reused from here on to hold the lead's zip offset, not the call
            // center's.
            ccZipUtc = GetZipCodeUTC(lblZip.Text);
            if (panelcallback.Visible == true)
            {
                int curtimeCRM = int.Parse(igDTCallBack.Date.ToString("HHmm"));
                int curtimeCCUtc = int.Parse(igDTCallBack.Date.AddHours(-ccZipUtc).ToString("HHmm"));
                // When shifting the picker time moves it into the next day, 2400 is added. For
                // example, 21:00 at offset -5 gives 0200 plus 2400 = 2600, which is past 2500, so
                // the warning shows.
                if (igDTCallBack.Date.AddHours(-ccZipUtc).Date > igDTCallBack.Date)
                {
                   curtimeCCUtc = curtimeCCUtc + 2400;
                }
                if (curtimeCRM < int.Parse(fromtimeCRM) || curtimeCRM > int.Parse(totimeCRM))
                {
                    // The "HHmm" strings are turned into "hh:mm tt" only for the warning text,
                    // after the integer comparisons have been made.
                    fromtimeCRM = DateTime.ParseExact(fromtimeCRM, "HHmm", System.Globalization.CultureInfo.InvariantCulture).ToString("hh:mm tt");
                    totimeCRM = DateTime.ParseExact(totimeCRM, "HHmm", System.Globalization.CultureInfo.InvariantCulture).ToString("hh:mm tt");
                    string strWarning = "Scheduled callback time is outside of allowed hours of operation of " + fromtimeCRM + " and "
                        + totimeCRM + ".Schedule anyway?";
                    igWarningDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                    lblWarningLabel.Text = strWarning;
                }
                else if (curtimeCCUtc < int.Parse(fromtimeCCUtc) || curtimeCCUtc > int.Parse(totimeCCUtc))
                {
                    fromtimeCC = DateTime.ParseExact(fromtimeCC, "HHmm", System.Globalization.CultureInfo.InvariantCulture).ToString("hh:mm tt");
                    totimeCC = DateTime.ParseExact(totimeCC, "HHmm", System.Globalization.CultureInfo.InvariantCulture).ToString("hh:mm tt");
                    igWarningDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                    lblWarningLabel.Text = "Scheduled callback time is outside of " +
                        lblCallCenter.Text + " hours of operation, " + fromtimeCC + " to " + totimeCC + ". Are you sure you want to schedule this call?";
                }
                else
                {
                    // In range: the dialog closes and the outcome is saved. For dispositions 2 to
                    // 5 UpdateLeadDetails already redirects, and Response.Redirect ends the
                    // response, so the next call runs only when no redirect happened.
                    igDetailsDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
                    UpdateLeadDetails();
                    LoadNewOpporCallBack();
                }
            }
            else if (panelcallbackcloser.Visible == true)
            {
                int curtimeCRM = int.Parse(igDTCallBack1.Date.ToString("HHmm"));
                int curtimeCCUtc = int.Parse(igDTCallBack1.Date.AddHours(-ccZipUtc).ToString("HHmm"));
                if (igDTCallBack1.Date.AddHours(-ccZipUtc).Date > igDTCallBack1.Date)
                {
                    curtimeCCUtc = curtimeCCUtc + 2400;
                }
                if (curtimeCRM < int.Parse(fromtimeCRM) || curtimeCRM > int.Parse(totimeCRM))
                {
                    fromtimeCRM = DateTime.ParseExact(fromtimeCRM, "HHmm", System.Globalization.CultureInfo.InvariantCulture).ToString("hh:mm tt");
                    totimeCRM = DateTime.ParseExact(totimeCRM, "HHmm", System.Globalization.CultureInfo.InvariantCulture).ToString("hh:mm tt");
                    string strWarning = "Scheduled callback time is outside of allowed hours of operation of " + fromtimeCRM + " and "
                        + totimeCRM + ".Schedule anyway?";
                    igWarningDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                    lblWarningLabel.Text = strWarning;
                }
                else if (curtimeCCUtc < int.Parse(fromtimeCCUtc) || curtimeCCUtc > int.Parse(totimeCCUtc))
                {
                    fromtimeCC = DateTime.ParseExact(fromtimeCC, "HHmm", System.Globalization.CultureInfo.InvariantCulture).ToString("hh:mm tt");
                    totimeCC = DateTime.ParseExact(totimeCC, "HHmm", System.Globalization.CultureInfo.InvariantCulture).ToString("hh:mm tt");
                    igWarningDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                    lblWarningLabel.Text = "Scheduled callback time is outside of " +
                        lblCallCenter.Text + " hours of operation, " + fromtimeCC + " to " + totimeCC + ". Are you sure you want to schedule this call?";
                }
                else
                {
                    igDetailsDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
                    UpdateLeadDetails();
                    LoadNewOpporCallBack();
                }
            }
            else
            {
                // The amount and status panels save straight away. For disposition 1 the method
                // returns, so the print prompt opened by UpdateLeadDetails stays on screen instead
                // of moving on.
                igDetailsDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
                UpdateLeadDetails();
                    if (int.Parse(ViewState["PId"].ToString()) == 1)
                    {   
                        return;
                    }
                    LoadNewOpporCallBack();
            }


    }

    /// <summary>
    /// Selects the first tree node and closes the dialog without saving. Nodes[0] throws if the
    /// tree is empty.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        tvReasons.Nodes[0].Selected = true;
        igDetailsDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    /// <summary>
    /// Opens the presentation script page full screen in a new window for this opportunity's
    /// presentation.
    /// </summary>
    protected void ImageButton1_Click(object sender, ImageClickEventArgs e)
    {
        string url = "PresScript.aspx?PId="+GetPresentationId(int.Parse(ViewState["OId"].ToString()));
        ScriptManager.RegisterStartupScript(ImageButton1, ImageButton1.GetType(), "msg", "<script>window.open('" + url + "','', 'width='+screen.width+', height='+screen.height+',left=0,top=0,scrollbars=yes');</script>", false);        
    }


    /// <summary>
    /// Only the warning closes. The details dialog stays open so the callback time can be changed
    /// and saved again.
    /// </summary>
    protected void btnNo_Click(object sender, EventArgs e)
    {
        igWarningDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    /// <summary>
    /// Saves the outcome despite the hours warning. The duration stored in ViewState by
    /// btnSave_Click on the earlier postback is reused.
    /// </summary>
    protected void btnYes_Click(object sender, EventArgs e)
    {
        igDetailsDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        igWarningDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        UpdateLeadDetails();
        LoadNewOpporCallBack();
    }

    /// <summary>
    /// Needs Session["UserName"] for the deactivation call. Clearing UserId makes later pages treat
    /// the user as signed out.
    /// </summary>
    protected void btnLogout_Click(object sender, EventArgs e)
    {
        UsersOnLine UsersonLine = new UsersOnLine();
        UsersonLine.DeActivateUser(Session["UserName"].ToString());
        Session["UserId"] = null;
        Response.Redirect("Login.aspx");
    }

    /// <summary>
    /// Compares the lead's local time, as "HHmm", with the global window. For example, 9:30 PM
    /// becomes 2130, which is past a "2100" end, so the warning shows. No warning appears when the
    /// lead time is blank, or when the last recorded reason is 7 or 8.
    /// </summary>
    private void ShowCallTimeWarning()
    {
        string fromtimeCRM = GetCRMSTime();
        string totimeCRM = GetCRMETime();
        if (lblLeadTime.Text == "")
        {
            return;
        }
        string LeadTime = (Convert.ToDateTime(lblLeadTime.Text)).ToString("HHmm");
        if (int.Parse(fromtimeCRM) > int.Parse(LeadTime) || int.Parse(totimeCRM) < int.Parse(LeadTime))
        {
            int reasonid = GetReasonId(GetLastReason(int.Parse(ViewState["OId"].ToString())));
            if (reasonid == 7 || reasonid == 8)
            {
                return;
            }
            else
            {
                string strWarning = "The current local time for this person is " + lblLeadTime.Text.Trim() + " which is outside of allowed telemarketing hours. Do not call this person, unless they have asked you specifically to call them at this time";
                WebDialogWarning.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
                lblWarning.Text = strWarning.ToString();
            }
        }
    }

    protected int GetUserGroupID(string UserId)
    {
        int gid;
        globalCore.result = "";
        globalCore.result = UserCore.GetUserGroupId(UserId, out gid);
        return gid;
    }

    /// <summary>
    /// Called again in many places, including once for every grid row, and each call is a separate
    /// core query.
    /// </summary>
    protected bool IsUserCloser(string UserId)
    {
        bool IsCloser = false;
        globalCore.result = "";
        globalCore.result = UserCore.IsCloser(UserId, out IsCloser);
        return IsCloser;
    }
    protected bool CheckMarketerCanSell(int presentationID)
    {
        bool CanSell = false;
        globalCore.result = "";
        globalCore.result = PresCore.CheckMarketerCanSell(presentationID,out CanSell);
        return CanSell;
    }
    /// <summary>
    /// The Rebuttal, Terms, Closer and Presentation handlers each put one script into
    /// Session["PresScript"] and rebind panelPresentation so it shows that script.
    /// </summary>
    protected void btnRebuttal_Click(object sender, EventArgs e)
    {
        Session["PresScript"] = GetReubuttalScript(GetPresentationId(int.Parse(ViewState["OId"].ToString())));
        panelPresentation.DataBind();
    }
    protected void btnTerms_Click(object sender, EventArgs e)
    {
        Session["PresScript"] = GetTermsScript(GetPresentationId(int.Parse(ViewState["OId"].ToString())));
        panelPresentation.DataBind();
    }
    protected void btnCloser_Click(object sender, EventArgs e)
    {
        Session["PresScript"] = GetCloserScript(GetPresentationId(int.Parse(ViewState["OId"].ToString())));
        panelPresentation.DataBind();
    }
    protected void btnPresentation_Click(object sender, EventArgs e)
    {
        Session["PresScript"] = GetPresentationScript(GetPresentationId(int.Parse(ViewState["OId"].ToString())));
        panelPresentation.DataBind();
    }
    /// <summary>
    /// Returns the zip's DST marker as text; IsDSTOn treats only "Y" as observing DST.
    /// </summary>
    protected string GetDST(string ZipCode)
    {        
        globalCore.result = "";
        string IsDST;
        globalCore.result = ZipCore.GetDST(ZipCode, out IsDST);
        return IsDST;
        

    }
    /// <summary>
    /// The DST start and end come back as strings and are parsed into the MMdd integers IsDSTOn
    /// compares; a non-numeric value throws.
    /// </summary>
    protected int GetDSTOn()
    {
        globalCore.result = "";
        string DSton;
        globalCore.result = CCCore.GetCRMDSTOn(out DSton);
        return int.Parse(DSton);
    }
    protected int GetDSTOff()
    {
        globalCore.result = "";
        string DSTOff;
        globalCore.result = CCCore.GetCRMDSTOff(out DSTOff);
        return int.Parse(DSTOff);
    }

    /// <summary>
    /// Compares today as an MMdd integer with the on and off dates. For example 0310 to 1103
    /// contains 0704, so it returns true on July 4. An on date later than the off date never
    /// matches, so a range cannot span the new year.
    /// </summary>
    protected bool IsDSTOn(string DST, int DSTOn, int DSTOff)
    {
        if (DST == "Y")
        {
            int MDate = int.Parse(DateTime.Today.ToString("MMdd"));
            if (DSTOn <= MDate && DSTOff >= MDate)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Replaces the yes/no prompt with the report dialog after filling it from the current lead.
    /// </summary>
    protected void btnPrintSaleYes_Click(object sender, EventArgs e)
    {
        WebDialogPrintingSales.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        GetLeadDetailsForReport(GetLeadId(int.Parse(ViewState["OId"].ToString())));
        WebDialogPrintingSalesreport.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }
    /// <summary>
    /// Fills the printable report labels from the lead record and the session user. Most lines are
    /// set only when their source value is non-empty, so blank fields leave their label text
    /// unchanged. City, state and zip form one line, such as "Springfield,IL 62701".
    /// </summary>
    private void GetLeadDetailsForReport(int LeadId)
    {

        globalCore.result = "";
        globalCore.htglobal = null;
        globalCore.result = LeadCore.GetLeadDetails(LeadId, out globalCore.htglobal);
        lblRSaleToName.Text = globalCore.htglobal["Name"].ToString();
        lblRSaleToAddress.Text = globalCore.htglobal["Address1"].ToString();
        lblREmail.Text = globalCore.htglobal["Email"].ToString();
        if (globalCore.htglobal["LeadType"].ToString() != "")
        {
            lblRType.Text = "Type: " + globalCore.htglobal["LeadType"].ToString();
        }

        if (globalCore.htglobal["City"].ToString() != "" || globalCore.htglobal["Zip"].ToString() != "" || globalCore.htglobal["State"].ToString().Trim() != "")
        {
            lblRCity.Text = globalCore.htglobal["City"].ToString() + "," + globalCore.htglobal["State"].ToString().Trim() + " " + globalCore.htglobal["Zip"].ToString();
        }
        if (FormatUSPhone(globalCore.htglobal["Phone"].ToString().Trim()) != "")
        {
            lbRlTel.Text = "Tel: " + FormatUSPhone(globalCore.htglobal["Phone"].ToString()) + " " + globalCore.htglobal["LeadZone"].ToString();
        }
        if (FormatUSPhone(globalCore.htglobal["AltPhone"].ToString().Trim()) != "")
        {
            lblRAlt.Text = "Alt: " + FormatUSPhone(globalCore.htglobal["AltPhone"].ToString());
        }
        if (GetUserFullName(Session["UserId"] == null ? "" : Session["UserId"].ToString()) != "")
        {
            lblRMarketer.Text = "Marketer: " + GetUserFullName(globalCore.htglobal["Marketer"].ToString());
        }
        if (GetUserFullName(globalCore.htglobal["Closer"].ToString()) != "")
        {
            lblRCloser.Text = "Closer: " + GetUserFullName(globalCore.htglobal["Closer"].ToString());
        }
        if (GetUserTeam(Session["UserId"] == null ? "" : Session["UserId"].ToString()) != "")
        {
            lblRTeam.Text = "Team:" + GetUserTeam(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        }
        if (GetUserCallCentre(Session["UserId"] == null ? "" : Session["UserId"].ToString()) != "")
        {
            lblRcallcentre.Text = "Call Center: " + GetUserCallCentre(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        }
        if (GetNotes(int.Parse(ViewState["OId"].ToString())) != "")
        {
            Label22.Text = GetNotes(int.Parse(ViewState["OId"].ToString()));

        }
        else
        {
            Label20.Text = "";
        }
        if (LeadId.ToString().Trim() != "")
        {
            lblRLeadID.Text = "LeadID: " + LeadId.ToString();
        }
        // The sale line depends on the child reason chosen in the tree, 16 or 17, and shows the
        // entered amount.
        if (ViewState["CId"].ToString() == "16")
        {
            lblRSaleType.Text = "Regular Sale $" + txtAmount.Text;
        }
        if (ViewState["CId"].ToString() == "17")
        {
            lblRSaleType.Text = "Finance Sale  $" + txtAmount.Text;
        }
        if (globalCore.htglobal["Fax"].ToString().Trim() != "")
        {
            lblRFax.Text = "Fax: " + globalCore.htglobal["Fax"].ToString();
        }
        if (globalCore.htglobal["WebSite"].ToString() != "")
        {
            lblRWebsite.Text = "WebSite:" + globalCore.htglobal["WebSite"].ToString();
        }
        if (GetClientId(int.Parse(LeadId.ToString().Trim())) != "")
        {
            lblRClientID.Text = "Client ID: " + GetClientId(int.Parse(LeadId.ToString().Trim()));
        }
        if (GetCustId(int.Parse(ViewState["OId"].ToString())) != "")
        {
            lblRCustomerID.Text = "Customer ID: " + GetCustId(int.Parse(ViewState["OId"].ToString()));
        }
        // When the lead has a closer, this overwrites the earlier "LeadID:" text with "Lead ID:".
        if (GetCloserbyLead(int.Parse(LeadId.ToString().Trim())) != "")
        {
            lblRLeadID.Text = "Lead ID: " + LeadId.ToString();
        }
        if (globalCore.htglobal["Source"].ToString() != "")
        {
            lblRSource.Text = "Source: " + globalCore.htglobal["Source"].ToString();
        }
        // The UTC date is joined with the user's time and time zone from the core.
        lblRSaleDate.Text = "Sale Date: " + DateTime.UtcNow.Date.ToShortDateString() + GetUserTime(Session["UserId"] == null ? "" : Session["UserId"].ToString()) + " " + GetUserTimeZone(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        
        lblPageheading.Text = GetPresentationTitle(GetPresentationId(int.Parse(ViewState["OId"].ToString())));

    }
    /// <summary>
    /// Declining the report moves straight to the next queued opportunity.
    /// </summary>
    protected void btnPrintSaleNo_Click(object sender, EventArgs e)
    {
        WebDialogPrintingSales.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        LoadNewOpporCallBack();
    }
    protected void WebDialogPrintingSales_Load(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Saves the notes box without changing the disposition; it makes the same call as
    /// btnSaveNote_Click.
    /// </summary>
    private void SaveNotes()
    {
        globalCore.result = "";
        globalCore.retint = 0;
        globalCore.result = OpCore.UpdateOpportunityNotes(int.Parse(ViewState["OId"].ToString()), txtOppNotes.Text, out globalCore.retint);
    }
    protected void WebDialogPrintingSalesreport_StateChanged(object sender, Infragistics.Web.UI.LayoutControls.DialogWindowStateChangedEventArgs e)
    {
    }
    /// <summary>
    /// Closing the report moves on to the next opportunity.
    /// </summary>
    protected void btnOk_Click(object sender, EventArgs e)
    {
        WebDialogPrintingSalesreport.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        LoadNewOpporCallBack();
    }
    /// <summary>
    /// Puts the report panel control and a "Yes" flag into Session before redirecting away.
    /// </summary>
    protected void btnPrint_Click(object sender, EventArgs e)
    {
        Session["ctrl"] =  Printpanel;
        Session["Print"] = "Yes";
        WebDialogPrintingSalesreport.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        LoadNewOpporCallBack();
    }
    /// <summary>
    /// Needs Session["ds"] to hold a DataSet with an Appointments table whose ID column is an int.
    /// The new key is the largest existing ID plus 1, for example IDs 3, 7 and 5 give 8, and an
    /// empty table gives 1.
    /// </summary>
    protected void WebScheduleInfo1_ActivityAdding(object sender, CancelableActivityEventArgs e)
    {
        DataSet ds = Session["ds"] as DataSet;
        int count = ds.Tables["Appointments"].Rows.Count;
        int lastID = count > 0 ? (int)ds.Tables["Appointments"].Compute("MAX(ID)", "") : 0;
        e.Activity.DataKey = lastID + 1;
    }

    /// <summary>
    /// Uses a random integer as the key, seeded from a new Guid's hash.
    /// </summary>
    protected void WebScheduleInfo1_VarianceAdding(object sender, CancelableActivityEventArgs e)
    {
        e.Activity.DataKey = new Random(Guid.NewGuid().GetHashCode()).Next();
    }

    protected void WebScheduleInfo1_ActivityAdded(object sender, ActivityEventArgs e)
    {
    }
    /// <summary>
    /// Returns the closer's appointments for the lead and keeps a copy in ViewState. A null dataset
    /// gives an empty table rather than null.
    /// </summary>
    public DataTable FillCloserappoinments(string LeadID,string CloserID)
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        this.ViewState["tblAppoinments"] = null;
        globalCore.result = OpCore.GetCloserAppoinments(CloserID, LeadID, out globalCore.dsglobal);
        if (globalCore.dsglobal != null)
        {
            this.ViewState["tblAppoinments"] = globalCore.dsglobal.Tables["tblAppoinments"];            
            return globalCore.dsglobal.Tables["tblAppoinments"];
        }
        else
        {
            return new DataTable(); ;
        }
    }
    /// <summary>
    /// Queries with the session's UserID as the marketer and keeps a copy in ViewState. A null
    /// dataset gives an empty table.
    /// </summary>
    public DataTable FillMarketerappoinments(string LeadID, string MarketerID)
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        this.ViewState["tblAppoinments"] = null;
        globalCore.result = OpCore.GetMarketerAppoinments(Session["UserID"].ToString(), LeadID, out globalCore.dsglobal);
        if (globalCore.dsglobal != null)
        {
            this.ViewState["tblAppoinments"] = globalCore.dsglobal.Tables["tblAppoinments"];
            return globalCore.dsglobal.Tables["tblAppoinments"];
        }
        else
        {
            return new DataTable(); ;
        }
    }
    /// <summary>
    /// Closes the appointments dialog and reopens the details dialog so the callback can still be
    /// saved.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        WebDialogAppoinments.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        igDetailsDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }
    
    private void ShowSchedule()
    {
    }
    /// <summary>
    /// Builds a 16-value row with the start converted to UTC, confirmed status, busy, medium
    /// importance and a new Guid string. Values are positional, so reordering them changes which
    /// field each one fills.
    /// </summary>
    protected object[] CreateAppointment(int id, DateTime startDateTime, int appointmentDuration, string appName, string location, string appDescription, bool allDayEvent)
    {
        return new object[16] {
                    id, startDateTime.ToUniversalTime(), appointmentDuration, appName, allDayEvent, location, appDescription, (int)ActivityStatus.Confirmed, false, (int)ActivityShowTimeAs.Busy
            ,(int)ActivityImportance.Medium,Guid.NewGuid().ToString(),"" , null, null, "1"};
    }
    /// <summary>
    /// Opens the closer schedule page for this lead and the closer currently selected in ddlCloser.
    /// </summary>
    protected void btnShowAppoinment_Click(object sender, EventArgs e)
    {
        string strPage = "";
        strPage = "WebSchCloser.aspx?LeadId=" + GetLeadId(int.Parse(ViewState["OId"].ToString())) + "&CloserId=" + ddlCloser.SelectedValue;
        ScriptManager.RegisterClientScriptBlock(this.Page, typeof(string), "client", "<script>window.open('" + strPage + "','_blank','Height=660px, Width=690px,scrollbars=No, menubar=No, toolbar=no');</script>", false);
    }
    protected void WebDialogAppoinments_Load(object sender, EventArgs e)
    {
        ShowSchedule();
    }

    protected void WebScheduleInfoMarketer_ActivityAdded(object sender, Infragistics.WebUI.WebSchedule.ActivityEventArgs e)
    {

    }
    protected void WebScheduleInfoMarketer_ActivityAdding(object sender, Infragistics.WebUI.WebSchedule.CancelableActivityEventArgs e)
    {

    }
    protected void WebScheduleInfoMarketer_VarianceAdding(object sender, Infragistics.WebUI.WebSchedule.CancelableActivityEventArgs e)
    {

    }
    /// <summary>
    /// All three data sources point at the same Session DataSet that the ActivityAdding handler
    /// reads.
    /// </summary>
    protected void WebMonthViewMarketer_Load(object sender, EventArgs e)
    {
        ShowSchedule(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        marketerDataProvider.ActivityDataSource = Session["ds"];
        marketerDataProvider.ResourceDataSource = Session["ds"];
        marketerDataProvider.VarianceDataSource = Session["ds"];
    }

    private void ShowSchedule(string strUserID)
    {
    }
    /// <summary>
    /// Opens the marketer schedule page for this lead in a new window.
    /// </summary>
    protected void btnCheckMarketerSchedule_Click(object sender, EventArgs e)
    {
        string strPage = "WebSchMarketer.aspx?LeadId=" + GetLeadId(int.Parse(ViewState["OId"].ToString()));
        ScriptManager.RegisterClientScriptBlock(this.Page, typeof(string), "client", "<script>window.open('" + strPage + "','_blank','Height=680px, Width=680px, menubar=No, toolbar=no, scrollbars=No');</script>", false);
    }
    protected void ButtonMarketer_Click(object sender, EventArgs e)
    {
        WebdialogAppoinmentMarketer.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        igDetailsDialog.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
    }
    /// <summary>
    /// Confirms the do-not-call choice. It computes the duration as the tree handler does, then
    /// UpdateLeadDetails saves disposition 4 and redirects.
    /// </summary>
    protected void btnDNCWarnYes_Click(object sender, EventArgs e)
    {
        WebDialogWarningDNC.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        ViewState["CurrentTime"] = System.DateTime.Now.ToLongTimeString();
        TimeSpan duration = new TimeSpan();
        duration = System.DateTime.Parse(ViewState["CurrentTime"].ToString()) - DateTime.Parse(ViewState["LoadTime"].ToString());
        ViewState["Duration"] = duration.TotalSeconds.ToString();
        UpdateLeadDetails();
    }
    /// <summary>
    /// Declining moves to the next opportunity without recording anything.
    /// </summary>
    protected void btnDNCWarnNo_Click(object sender, EventArgs e)
    {
        WebDialogWarningDNC.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        LoadNewOpporCallBack();
        
    }

    protected void btnWebLink_Click(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Attached in Page_Load. It saves only the notes text, with no history row.
    /// </summary>
    protected void btnSaveNote_Click(object sender, ImageClickEventArgs e)
    {
        globalCore.result = "";
        globalCore.retint = 0;
        globalCore.result = OpCore.UpdateOpportunityNotes(int.Parse(ViewState["OId"].ToString()), txtOppNotes.Text, out globalCore.retint);
    }
    /// <summary>
    /// Saves the notes before leaving, so text typed in the box is not lost when the report page
    /// replaces this one.
    /// </summary>
    protected void lnkbtnPerformance_Click(object sender, EventArgs e)
    {
        SaveNotes();
        ScriptManager.RegisterClientScriptBlock(this.Page, typeof(string), "client", "<script>window.open('Performancereports.aspx','_parent','Height=600px, Width=700px, menubar=No, toolbar=no, scrollbars=yes');</script>", false);
    }
    protected void lnkbtnEditMarketerProfile_Click(object sender, EventArgs e)
    {
        SaveNotes();
        ScriptManager.RegisterClientScriptBlock(this.Page, typeof(string), "client", "<script>window.open('EditMarketerProfile.aspx','_parent','Height=600px, Width=700px, menubar=No, toolbar=no, scrollbars=yes');</script>", false);
    }
    /// <summary>
    /// Uses redirectTo, which loadSurveyButton filled during this request's Page_Load.
    /// </summary>
    protected void btnWebLink_Click1(object sender, EventArgs e)
    {
        ScriptManager.RegisterClientScriptBlock(this.Page, typeof(string), "client", "<script>window.open('" + redirectTo + "','_blank','Height=600px, Width=860px, menubar=No, toolbar=no, scrollbars=1,resizable=yes');</script>", false);
    }
    /// <summary>
    /// The button reads "Save" when there is no current number and "Update" when there is one.
    /// </summary>
    protected void btneditPhone_Click(object sender, ImageClickEventArgs e)
    {
        lblMessagePhoneAdd.Visible = false;
        txtAddPhone.Text = lblPhone.Text;
        WebDialogAddEditPhone.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        if (txtAddPhone.RawText.ToString() == "")
        {
            btnAddPhone.Text = "Save";
        }
        else
        {
            btnAddPhone.Text = "Update";
        }
    }
    protected void btnCancelPhone_Click(object sender, EventArgs e)
    {
        WebDialogAddEditPhone.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }
    /// <summary>
    /// Needs at least ten raw characters. SavePhone and AddCRMTransPhone run before lblPhone
    /// changes, so the history row records the old label value with the new one as "old|new". The
    /// grid is then refilled to show that row.
    /// </summary>
    protected void btnAddPhone_Click(object sender, EventArgs e)
    {
        lblMessagePhoneAdd.Visible = false;
        if (txtAddPhone.RawText.Length < 10)
        {
            lblMessagePhoneAdd.Visible = true;
            return;
        }
        SavePhone();
        AddCRMTransPhone();
        WebDialogAddEditPhone.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        lblPhone.Text = FormatUSPhone(txtAddPhone.RawText);
        FillCRMTrans();
    }

    /// <summary>
    /// History code 113 with duration 0. The disposition text is "old|new", which
    /// GetCRMTransDetails later splits onto two lines.
    /// </summary>
    private void AddCRMTransAltPhone()
    {
        globalCore.result = "";
        globalCore.retint = 0;
        globalCore.result = OpCore.AddCRMTrans(GetCRMInsertId(), GetLeadId(int.Parse(ViewState["OId"].ToString())), GetCustId(int.Parse(ViewState["OId"].ToString())), int.Parse(ViewState["OId"].ToString()), GetUserCallCentre(Session["UserId"] == null ? "" : Session["UserId"].ToString()), 113, "Pending", lblAltPhone.Text + "|" + txtAddAltPhone.Text, "Alt Phone Number Updated", GetUserName(Session["UserId"] == null ? "" : Session["UserId"].ToString()), DateTime.UtcNow.ToString(), 0, out globalCore.retint);
    }

    /// <summary>
    /// Same pattern as AddCRMTransAltPhone, with code 112 for the main phone.
    /// </summary>
    private void AddCRMTransPhone()
    {
        globalCore.result = "";
        globalCore.retint = 0;
        globalCore.result = OpCore.AddCRMTrans(GetCRMInsertId(), GetLeadId(int.Parse(ViewState["OId"].ToString())), GetCustId(int.Parse(ViewState["OId"].ToString())), int.Parse(ViewState["OId"].ToString()), GetUserCallCentre(Session["UserId"] == null ? "" : Session["UserId"].ToString()), 112, "Pending", lblPhone.Text + "|" + txtAddPhone.Text.ToString(), "Phone Number Updated", GetUserName(Session["UserId"] == null ? "" : Session["UserId"].ToString()), DateTime.UtcNow.ToString(), 0, out globalCore.retint);
    }

    private void SavePhone()
    {
        globalCore.result = "";
        globalCore.retint = 0;
        globalCore.result = LeadCore.UpdateLeadPhone(GetLeadId(int.Parse(ViewState["OId"].ToString())), txtAddPhone.RawText.ToString(), out globalCore.retint);
    }
    protected void btnAddAltPhone_Click(object sender, ImageClickEventArgs e)
    {
        lblMessageAltPhone.Visible = false;
        txtAddAltPhone.Text = lblAltPhone.Text;
        WebDialogAddEdiAltPhone.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Normal;
        if (txtAddAltPhone.RawText == "")
        {
            btnSaveAltPhone.Text = "Save";
        }
        else
        {
            btnSaveAltPhone.Text = "Update";
        }
    }
    /// <summary>
    /// Same flow as btnAddPhone_Click for the alternate number: a ten-character minimum, the save,
    /// the history row built from the old label, then the label update.
    /// </summary>
    protected void btnSaveAltPhone_Click(object sender, EventArgs e)
    {
        lblMessageAltPhone.Visible = false;
        if (txtAddAltPhone.RawText.ToString().Length < 10)
        {
            lblMessageAltPhone.Visible = true;
            return;
        }
        SaveAltPhone();
        AddCRMTransAltPhone();
        WebDialogAddEdiAltPhone.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
        lblAltPhone.Text = FormatUSPhone(txtAddAltPhone.RawText);
        FillCRMTrans();
    }

    private void SaveAltPhone()
    {
        globalCore.result = "";
        globalCore.retint = 0;
        globalCore.result = LeadCore.UpdateLeadAltPhone(GetLeadId(int.Parse(ViewState["OId"].ToString())), txtAddAltPhone.RawText, out globalCore.retint);
    }

    protected void btnAddEditAltCancel_Click(object sender, EventArgs e)
    {
        WebDialogAddEdiAltPhone.WindowState = Infragistics.Web.UI.LayoutControls.DialogWindowState.Hidden;
    }

    /// <summary>
    /// Only stores the setting. The queues and the filtering that depend on it change the next time
    /// the page loads.
    /// </summary>
    protected void ChkAutoEngage_CheckedChanged(object sender, EventArgs e)
    {
        globalCore.result = "";
        globalCore.retint = 0;
        globalCore.result = UserCore.UpdateAutoEngage(Convert.ToString(Session["UserId"]),ChkAutoEngage.Checked, out globalCore.retint);
    }
    /// <summary>
    /// Binds the opportunity grid with either the closer or the default group set. It restores the
    /// column sort and filters the user set earlier from Session, and falls back to LeadTime
    /// ascending when no sort direction is stored.
    /// </summary>
    protected void FillOpporEngage(string FilterClause)
    {

        globalCore.result = "";
        globalCore.dsglobal = null;
        this.ViewState["tblOpp"] = null;
        Infragistics.Web.UI.SortDirection SortDir = new Infragistics.Web.UI.SortDirection();
        if (IsUserCloser(Session["UserId"] == null ? "" : Session["UserId"].ToString()))
        {
            globalCore.result = OpCore.SelectOpportunitiesByGroup(Session["UserId"] == null ? "" : Session["UserId"].ToString(), "Closer", out globalCore.dsglobal);
        }
        else
        {
            globalCore.result = OpCore.SelectOpportunitiesByGroup(Session["UserId"] == null ? "" : Session["UserId"].ToString(), "", out globalCore.dsglobal);
        }
        if (globalCore.dsglobal != null)
        {
            this.ViewState["tblOpp"] = globalCore.dsglobal.Tables["tblOpportunity"];
            objGrid.DataSource = this.ViewState["tblOpp"];

            if (Convert.ToString(Session["OppSortedColumnDirection"]) == "Ascending")
            {
                SortDir = Infragistics.Web.UI.SortDirection.Ascending;
                // Session["OppSortedColumnKey"] must name an existing column when a direction is
                // stored.
                objGrid.Behaviors.Sorting.SortedColumns.Add(objGrid.Columns[Convert.ToString(Session["OppSortedColumnKey"])], SortDir);
            }
            else if (Convert.ToString(Session["OppSortedColumnDirection"]) == "Descending")
            {
                SortDir = Infragistics.Web.UI.SortDirection.Descending;
                objGrid.Behaviors.Sorting.SortedColumns.Add(objGrid.Columns[Convert.ToString(Session["OppSortedColumnKey"])], SortDir);
            }
            else
            {
                objGrid.Behaviors.Sorting.SortedColumns.Add(objGrid.Columns["LeadTime"], Infragistics.Web.UI.SortDirection.Ascending);
            }
            if (Session["ColumnFilters"] != null)
            {
                foreach (ColumnFilter objColumnFilter in (ColumnFilters)Session["ColumnFilters"])
                {
                    objGrid.Behaviors.Filtering.ColumnFilters.Add(objColumnFilter);
                }
            }
            objGrid.DataBind();
        }
    }
    /// <summary>
    /// Loads the chosen opportunity as a fresh GET, so LoadForm runs and the queues are rotated to
    /// it.
    /// </summary>
    protected void igDGOpportunity_ItemCommand(object sender, HandleCommandEventArgs e)
    {
        if (e.CommandName == "Details")
        {
            Response.Redirect("Engaged.aspx?OId=" + e.CommandArgument.ToString());
        }
    }
    /// <summary>
    /// Relies on a fixed column layout. Column 11 "Inbound" colors the row red, and columns 12 and
    /// 13 equal to "3" and "8" color it green. Green is applied second, so it wins when both match.
    /// Columns 11 to 13 are hidden and column 10 is shown only to closers.
    /// </summary>
    protected void igDGOpportunity_InitializeRow(object sender, RowEventArgs e)
    {
        if (e.Row.Items[11].Text.ToString() == "Inbound")
        {
            e.Row.Items[0].CssClass = "highLightitemRed";
            e.Row.Items[1].CssClass = "highLightitemRed";
            e.Row.Items[2].CssClass = "highLightitemRed";
            e.Row.Items[3].CssClass = "highLightitemRed";
            e.Row.Items[4].CssClass = "highLightitemRed";
            e.Row.Items[5].CssClass = "highLightitemRed";
            e.Row.Items[6].CssClass = "highLightitemRed";
            e.Row.Items[7].CssClass = "highLightitemRed";
            e.Row.Items[8].CssClass = "highLightitemRed";
            e.Row.Items[9].CssClass = "highLightitemRed";
            e.Row.Items[10].CssClass = "highLightitemRed";
            e.Row.Items[11].CssClass = "highLightitemRed";
        }
        if (e.Row.Items[12].Text.ToString() == "3" && e.Row.Items[13].Text.ToString() == "8")
        {
            e.Row.Items[0].CssClass = "highLightitemGreen";
            e.Row.Items[1].CssClass = "highLightitemGreen";
            e.Row.Items[2].CssClass = "highLightitemGreen";
            e.Row.Items[3].CssClass = "highLightitemGreen";
            e.Row.Items[4].CssClass = "highLightitemGreen";
            e.Row.Items[5].CssClass = "highLightitemGreen";
            e.Row.Items[6].CssClass = "highLightitemGreen";
            e.Row.Items[7].CssClass = "highLightitemGreen";
            e.Row.Items[8].CssClass = "highLightitemGreen";
            e.Row.Items[9].CssClass = "highLightitemGreen";
            e.Row.Items[10].CssClass = "highLightitemGreen";
            e.Row.Items[11].CssClass = "highLightitemGreen";
        }
        e.Row.Items[13].Column.Hidden = true;
        e.Row.Items[12].Column.Hidden = true;
        e.Row.Items[11].Column.Hidden = true;
        if (IsUserCloser(Session["UserID"].ToString()))
        {
            e.Row.Items[10].Column.Hidden = false;
        }
    }
    protected void igDGOpportunity_DataBound(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Rebinds the grid from the filtered table kept in ViewState so the sort applies to the same
    /// rows.
    /// </summary>
    protected void igDGCallBacks_ColumnSorted(object sender, SortingEventArgs e)
    {
        string colName;
        if (e.SortedColumns.Count > 0)
        {
            SortedColumnInfo colInfo = e.SortedColumns[0];
            colName = igDGCallBacks.Columns[colInfo.ColumnKey].Header.Text;
            DataTable dt = this.ViewState["tblCallBacks"] as DataTable;
            DataView dv = new DataView(dt);
            igDGCallBacks.DataSource = dv;
            igDGCallBacks.DataBind();
        }
    }

    /// <summary>
    /// Same coloring rules as the opportunity grid, shifted to columns 8 to 10. Column 7 is shown
    /// to closers.
    /// </summary>
    protected void igDGCallBacks_InitializeRow(object sender, RowEventArgs e)
    {
        if (e.Row.Items[8].Text.ToString() == "Inbound")
        {
            e.Row.Items[0].CssClass = "highLightitemRed";
            e.Row.Items[1].CssClass = "highLightitemRed";
            e.Row.Items[2].CssClass = "highLightitemRed";
            e.Row.Items[3].CssClass = "highLightitemRed";
            e.Row.Items[4].CssClass = "highLightitemRed";
            e.Row.Items[5].CssClass = "highLightitemRed";
            e.Row.Items[6].CssClass = "highLightitemRed";
            e.Row.Items[7].CssClass = "highLightitemRed";
            e.Row.Items[8].CssClass = "highLightitemRed";
        }
        if (e.Row.Items[9].Text.ToString() == "3" && e.Row.Items[10].Text.ToString() == "8")
        {
            e.Row.Items[0].CssClass = "highLightitemGreen";
            e.Row.Items[1].CssClass = "highLightitemGreen";
            e.Row.Items[2].CssClass = "highLightitemGreen";
            e.Row.Items[3].CssClass = "highLightitemGreen";
            e.Row.Items[4].CssClass = "highLightitemGreen";
            e.Row.Items[5].CssClass = "highLightitemGreen";
            e.Row.Items[6].CssClass = "highLightitemGreen";
            e.Row.Items[7].CssClass = "highLightitemGreen";
            e.Row.Items[8].CssClass = "highLightitemGreen";
        }
        if (IsUserCloser(Session["UserID"].ToString()))
        {
            e.Row.Items[7].Column.Hidden = false;
        }
        e.Row.Items[10].Column.Hidden = true;
        e.Row.Items[9].Column.Hidden = true;
        e.Row.Items[8].Column.Hidden = true;
    }

    protected void igDGCallBacks_ItemCommand(object sender, HandleCommandEventArgs e)
    {
        if (e.CommandName == "Details")
        {
            Response.Redirect("Engaged.aspx?OId=" + e.CommandArgument.ToString());
        }
    }

    /// <summary>
    /// Keeps only callbacks due today in the user's zip-local time. It drops a row whose last
    /// contact time of day is later than its MTime, and with auto-engage also drops callbacks later
    /// than now. Both table variables are the same table, so rows are gathered first and removed
    /// after the loop; removing inside the foreach would throw.
    /// </summary>
    private void FillCallbacksEngage()
    {

        globalCore.result = "";
        globalCore.dsglobal = null;
        this.ViewState["tblCallBacks"] = null;
        if (IsUserCloser(Session["UserId"] == null ? "" : Session["UserId"].ToString()))
        {
            globalCore.result = OpCore.SelectCallBacksByUsernGroupNcallback(Session["UserId"] == null ? "" : Session["UserId"].ToString(), "Closer","", out globalCore.dsglobal);
        }
        else
        {
            globalCore.result = OpCore.SelectCallBacksByUsernGroupNcallback(Session["UserId"] == null ? "" : Session["UserId"].ToString(), "" ,"", out globalCore.dsglobal);
        }
        if (globalCore.dsglobal != null)
        {
            this.ViewState["tblCallBacks"] = globalCore.dsglobal.Tables["tblCallBacks"];
            DataTable dtCallBacksOriginal = globalCore.dsglobal.Tables["tblCallBacks"];
            DataTable dtCallBacks = globalCore.dsglobal.Tables["tblCallBacks"];
            List<DataRow> RowsToDelete = new List<DataRow>();
            foreach (DataRow dr in dtCallBacksOriginal.Rows)
            {
                DateTime Scheduledcontactdt = Convert.ToDateTime(GetDTimeUTCtoDTimebyZip(dr["CallbackDate"].ToString(), GetUserZip(Session["UserId"] == null ? "" : Session["UserId"].ToString())));
                // Compared as "MM-dd-yyyy" strings, so only the calendar day counts.
                if (Scheduledcontactdt.Date.ToString("MM-dd-yyyy") != System.DateTime.Today.ToString("MM-dd-yyyy"))
                {
                    RowsToDelete.Add(dr);
                }
                else if (Convert.ToDateTime(dr["LastContact"].ToString()).TimeOfDay > Convert.ToDateTime(dr["MTime"]).TimeOfDay)
                {
                    RowsToDelete.Add(dr);
                }
                else if (ChkAutoEngage.Checked)
                {
                    DateTime dtcallbacktime = Convert.ToDateTime(GetDTimeUTCtoDTimebyZip(dr["CallbackDate"].ToString(), GetUserZip(Session["UserId"] == null ? "" : Session["UserId"].ToString())));
                    TimeSpan datecallbacktime = dtcallbacktime.TimeOfDay;
                    if (datecallbacktime.TotalMinutes > System.DateTime.Now.TimeOfDay.TotalMinutes)
                    {
                        RowsToDelete.Add(dr);
                    }
                }
            }
            foreach (DataRow dr in RowsToDelete)
            {
                dtCallBacks.Rows.Remove(dr);
            }
            // The filtered table replaces the ViewState copy, so igDGCallBacks_ColumnSorted
            // rebinds only the remaining rows.
            this.ViewState["tblCallBacks"] = dtCallBacks;
            igDGCallBacks.DataSource = this.ViewState["tblCallBacks"];

            Sorting objSorting = igDGCallBacks.Behaviors.Sorting;
            objSorting.SortedColumns.Add(igDGCallBacks.Columns["LeadTime"], Infragistics.Web.UI.SortDirection.Ascending);
            igDGCallBacks.DataBind();
        }
    }
    protected void Sorting_ColumnSorted(object sender, SortingEventArgs e)
    {

    }
    /// <summary>
    /// Converts a stored UTC time to the zip's local time by adding the offset, plus one hour while
    /// DST is on. For example 18:00 with offset -5 and DST on gives 14:00.
    /// </summary>
    protected string GetDTimeUTCtoDTimebyZip(string DTValue, string  zip)
    {

        DateTime datevalue = DateTime.Parse(DTValue);
        float zipcodeUtc = GetZipCodeUTC(zip);
        bool OnDst = IsDSTOn(GetDST(zip), GetDSTOn(), GetDSTOff());
        string retvalue = "";
        if (OnDst)
        {
            retvalue = datevalue.AddHours(1).AddHours(zipcodeUtc).ToString("yyyy-MM-dd HH:mm:ss");
        }
        else
        {
            retvalue = datevalue.AddHours(zipcodeUtc).ToString("yyyy-MM-dd HH:mm:ss");
        }
        return retvalue;
    }
    protected string GetUserZip(string UserId)
    {
        string zip;
        globalCore.result = "";
        globalCore.result = UserCore.GetUserZip(UserId, out zip);
        return zip;
    }

    /// <summary>
    /// Rotates the list in place so currentOpp comes first, keeping the order of the rest, and
    /// returns the same instance. For example [10,20,30,40] with 30 moves 10 and 20 to the end,
    /// giving [30,40,10,20]. When currentOpp is missing, every element is moved once and the order
    /// is unchanged. With duplicates, Remove takes the first match.
    /// </summary>
    public List<int> SetListindex( List<int> list1,int  currentOpp)
    {
        List<int> _tempList = new List<int>(); 
        foreach (int value in list1)
        {            
            if (value==currentOpp)
            {
                break;
            }
            _tempList.Add(value);            
        }
        foreach (int value in _tempList)
        {
            list1.Remove(value);
            list1.Add(value);
        }
        return list1;
    }
    /// <summary>
    /// Chooses where to go after an outcome is saved. With auto-engage off it returns to the page
    /// stored in Session["CurrentOpportinityPage"], which must be set. With it on, it opens the
    /// head of the callback queue, then the head of the opportunity queue, and otherwise the stored
    /// page. FillOppCallbackArray already removed the current id from both heads.
    /// </summary>
    public void LoadNewOpporCallBack()
    {
        if (Session["listCallback"] != null)
        {
            listCallback = (List<int>)Session["listCallback"];
        }
        if (Convert.ToInt32(Session["ListOppStart"]) != 0)
        {
            ListOppStart = Convert.ToInt32(Session["ListOppStart"]);
        }

        if (Session["listOpp"] != null)
        {
            listOpp = (List<int>)Session["listOpp"];
        }
        if (Convert.ToInt32(Session["ListCallBackStart"]) != 0)
        {
            ListCallBackStart = Convert.ToInt32(Session["ListCallBackStart"]);
        }
        if (ChkAutoEngage.Checked == false)
        {
            Response.Redirect(Session["CurrentOpportinityPage"].ToString());
            return;
        }
        if (listCallback.Count > 0)
        {
            Response.Redirect("Engaged.aspx?OId=" + listCallback.ElementAt(0));
            return;
        }
        if (listOpp.Count > 0)
        {
            Response.Redirect("Engaged.aspx?OId=" + listOpp.ElementAt(0));
            return;
        }
        Response.Redirect(Session["CurrentOpportinityPage"].ToString());
    }
    /// <summary>
    /// Returns true only when the opportunity has a callback date other than DateTime.MinValue that
    /// falls on today in the user's zip-local time, at a later time of day than now. For example, a
    /// callback at 16:00 local with the time now 10:30 compares 960 minutes with 630 and returns
    /// true.
    /// </summary>
    public bool CallBackBeforeTime(int OId)
    {
        DateTime dtCallDate;
        globalCore.result = OpCore.GetOpportinityparams(OId,out dtCallDate);

        if (dtCallDate != DateTime.MinValue)
        {
            DateTime dtCallBackUTC = Convert.ToDateTime(GetDTimeUTCtoDTimebyZip(dtCallDate.ToString(), GetUserZip(Session["UserId"] == null ? "" : Session["UserId"].ToString())));
            if (dtCallBackUTC.Date.ToString("MM-dd-yyyy") == System.DateTime.Today.ToString("MM-dd-yyyy"))
            {
                DateTime dtCallback = Convert.ToDateTime(GetDTimeUTCtoDTimebyZip(dtCallDate.ToString(), GetUserZip(Session["UserId"] == null ? "" : Session["UserId"].ToString())));
                TimeSpan datecallback = dtCallback.TimeOfDay;
                if (datecallback.TotalMinutes > System.DateTime.Now.TimeOfDay.TotalMinutes)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
}
