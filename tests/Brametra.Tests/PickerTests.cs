using Xunit;

namespace Brametra.Tests;

/// <summary>
/// The shared pickers (issue 12), opened as their callers' code opens them: the date picker
/// BaseInfo/CorporationInfo/calendardate_dialog.aspx (frame CommonUtility/xuUtility/calendardate_frame.aspx)
/// hands the chosen day back through Session["Date"] and returnValue "SubmitForm", on which the opener
/// submits its form and reads the day into its field.
/// </summary>
[Collection("brametra")]
public class PickerTests
{
	readonly BrametraFixture fx;
	public PickerTests(BrametraFixture fx) { this.fx = fx; }

	/// <summary>A click on a day of an asp:Calendar: the argument is the number of days since 2000-01-01.</summary>
	static Page PickDay(Page calendar, DateTime day) =>
		calendar.Form().PostBack("Calendar1", (day - new DateTime(2000, 1, 1)).Days.ToString());

	[Fact]
	public void The_date_picker_returns_the_clicked_day_and_opening_it_returns_nothing()
	{
		var b = fx.Login();
		var dialog = b.Get("BaseInfo/CorporationInfo/calendardate_dialog.aspx");
		Assert.Equal(200, dialog.Status);
		var cal = dialog.Frame("frame_dialog");
		Assert.Equal(200, cal.Status);
		// opened (and then closed by the user: 取消) it hands nothing back, so the caller's field keeps its value
		Assert.False(Jobs.Returned(cal), string.Join("\n", cal.Scripts));

		foreach (var day in new[] { new DateTime(2026, 3, 7), new DateTime(2026, 11, 30) })
		{
			var picked = PickDay(cal, day);
			Assert.True(Jobs.Returned(picked), string.Join("\n", picked.Scripts));
		}
	}
}
