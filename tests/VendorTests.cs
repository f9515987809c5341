/*
 * Exercises parts of the Infragistics controls directly, with no page. RoundTrip finds every
 * writable string property by reflection and sets each to "on" plus its name, both before and
 * after TrackViewState. It then saves one object's view state and loads it into a second object,
 * which must report the same values. Make builds types whose constructors are not public. Further
 * checks cover copying and resetting button events, auto-postback flags, tab state, the resource
 * preference collection, when appointment bindings serialize, and the SQL schedule provider's
 * connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using Infragistics.WebUI.Data;
using Infragistics.WebUI.WebControls.Buttons;
using Infragistics.WebUI.WebSchedule;
using Infragistics.WebUI.WebSchedule.UltraWebTab;
using Xunit;

// The vendor sources of 007-009, built into the stand-in library, each doing its own work.
public class VendorTests
{
    static object Make(string type, params object[] args)
    {
        // The type is looked up in the assembly that holds Tab. NonPublic lets constructors that
        // are not public be called, and GetType with true throws if the name is not found.
        return Activator.CreateInstance(typeof(Tab).Assembly.GetType(type, true), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
    }

    // Sets each handler as markup would, then again after tracking as code would; the saved state
    // loaded into b must give back every handler name.
    static void RoundTrip(object a, object b)
    {
        // Every writable string property counts as a handler. NotEmpty stops the round trip from
        // passing on a type that has none.
        var handlers = a.GetType().GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite).ToList();
        Assert.NotEmpty(handlers);
        foreach (var p in handlers) p.SetValue(a, "on" + p.Name);
        ((IStateManager)a).TrackViewState();
        // The second set happens while tracking is on, which is the code path the saved state has
        // to carry into b.
        foreach (var p in handlers) p.SetValue(a, "on" + p.Name);
        ((IStateManager)b).LoadViewState(((IStateManager)a).SaveViewState());
        foreach (var p in handlers) Assert.Equal("on" + p.Name, p.GetValue(b));
    }

    [Fact]
    public void ButtonClientEventsKeepTheirHandlers()
    {
        var a = new ButtonClientSideEvents();
        var b = new ButtonClientSideEvents();
        RoundTrip(a, b);
        var c = new ButtonClientSideEvents { MouseOver = "x" };
        // After the round trip b holds "onMouseOver", so Copy from b must overwrite c's own "x".
        c.Copy(b);
        Assert.Equal("onMouseOver", c.MouseOver);
        c.Reset();
        Assert.Equal("", c.Click);
        // HasData is not public. An object whose only handler is an empty string must report that
        // it has no data.
        Assert.False((bool)typeof(ButtonClientSideEvents).GetMethod("HasData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new ButtonClientSideEvents { Click = "" }, null));
    }

    [Fact]
    public void ScheduleAndDialogPartsKeepTheirState()
    {
        RoundTrip(new CalendarClientSideEvents(), new CalendarClientSideEvents());
        RoundTrip(new WebDateChooserClientSideEvents(new WebDateChooser()), new WebDateChooserClientSideEvents(new WebDateChooser()));
        foreach (var t in new[] { "WebSchedule.WebCalendarViewClientEvents", "WebSchedule.WebDayViewClientEvents", "WebSchedule.WebScheduleInfoClientEvents", "WebDialog.WebDialogActivatorClientEvents" })
            RoundTrip(Make("Infragistics.WebUI." + t, new WebScheduleInfo(), false), Make("Infragistics.WebUI." + t, new WebScheduleInfo(), false));

        var post = new WebDateChooserAutoPostBack(new WebDateChooser());
        ((IStateManager)post).TrackViewState();
        // Both flags are set after tracking. ToString on the loaded copy lists them
        // space-separated, in the order shown.
        post.ValueChanged = post.CalendarMonthChanged = true;
        var post2 = new WebDateChooserAutoPostBack(new WebDateChooser());
        ((IStateManager)post2).LoadViewState(((IStateManager)post).SaveViewState());
        Assert.Equal("ValueChanged CalendarMonthChanged", post2.ToString());

        var tab = new Tab("Notes") { Tooltip = "tip" };
        tab.SelectedStyle.CssClass = "sel";
        tab.ContentPane.TargetUrl = "Notes.aspx";
        var tab2 = new Tab();
        // tab never tracks, yet its saved state must still bring its text, tooltip, selected style
        // class and content pane URL into tab2.
        tab2.TrackViewState();
        tab2.LoadViewState(tab.SaveViewState());
        Assert.Equal(new[] { "Notes", "tip", "sel", "Notes.aspx" }, new[] { tab2.Text, tab2.Tooltip, tab2.SelectedStyle.CssClass, tab2.ContentPane.TargetUrl });
        // An access key of two characters throws.
        Assert.Throws<ArgumentException>(() => tab2.AccessKey = "ab");

        var info = new WebScheduleInfo();
        var prefs = new ResourcePreferencesCollection(info);
        var made = prefs.Add();
        Assert.IsType<ResourcePreference>(made);
        Assert.Same(made, prefs[0]);
        Assert.Same(info, prefs.Owner);
        // Add creates a ResourcePreference and stores it at index 0, but CreateObjectType with 1
        // is refused.
        Assert.Throws<NotSupportedException>(() => prefs.CreateObjectType(1));

        // A binding is persisted when any one member names a column other than its own default.
        foreach (var member in new[] { "StatusMember", "ResourceKeyMember", "RecurrencePatternMember", "VarianceKeyMember" })
        {
            // Each member gets a fresh provider's binding, so each check has only that one member
            // changed from its default.
            var binding = new WebScheduleGenericDataProvider().AppointmentBinding;
            typeof(AppointmentBinding).GetProperty(member).SetValue(binding, "Own" + member);
            Assert.True((bool)typeof(AppointmentBinding).GetMethod("ShouldSerialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(binding, null), member);
        }
    }

    [Fact]
    public void SqlClientScheduleProviderOpensTheDatabase()
    {
        var sql = new WebScheduleSqlClientProvider { ConnectionString = Db.ConnectionString };
        // Disposing the connection closes it when the test ends.
        using (var c = (SqlConnection)sql.Connection)
        {
            c.Open();
            Assert.Equal(ConnectionState.Open, c.State);
        }
    }
}
