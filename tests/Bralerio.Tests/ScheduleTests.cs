/*
 * Checks the schedule logic for the Power application against the seeded database, which the
 * constructor resets before each test. Next sets one schedule's next run from the row GetSchedule
 * returns and then reads the row again. The assertions therefore see what was stored, not the
 * in-memory row. The tests cover daily, once-only, weekly and end-dated schedules, and the
 * application-wide advance that touches only due active schedules. They also cover history rows
 * and padded auto group codes.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;
using Bralerio.AppServices.BusinessLogic.VMGold;
using Bralerio.Shared.DataAccess;
using Bralerio.Shared.VMGold;

public class ScheduleTests
{
    private readonly CommonLibBusinessLogic logic = new CommonLibBusinessLogic(Db.Lib());

    public ScheduleTests() => Db.Reset();

    private DataRow Next(int scheduleId)
    {
        // The row overload reports success with true; only the second read shows that the new date
        // and Active flag were saved.
        Assert.True(logic.SetNextRunDateTime(logic.GetSchedule(ApplicationName.Power, scheduleId)));
        return logic.GetSchedule(ApplicationName.Power, scheduleId);
    }

    [Fact]
    public void GetScheduleReadsTheApplicationsSchedules()
    {
        DataTable schedules = logic.GetSchedule(ApplicationName.Power);
        // ID 9 is absent because it belongs to another application, and the rest come back in
        // ascending order.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 10 }, schedules.Rows.Cast<DataRow>().Select(r => (int)r["ScheConfID"]));
        DataRow monday = logic.GetSchedule(ApplicationName.Power, 2);
        // WeekDays holds one digit per chosen day, with 1 Monday, 3 Wednesday and 5 Friday, as the
        // weekly cases below bear out.
        Assert.Equal("135", monday["WeekDays"]);
        Assert.Equal("1", Convert.ToString(monday["CurrentWeekDay"]));
        Assert.Null(logic.GetSchedule(ApplicationName.Power, 9)); // another application's
    }

    [Fact]
    public void SetNextRunDateTimeOfARowFollowsTheFrequency()
    {
        DataRow daily = Next(1);
        Assert.Equal(new DateTime(2026, 1, 2, 9, 0, 0), daily["NextRunDateTime"]);
        Assert.True((bool)daily["Active"]);
        Assert.Equal(new DateTime(2030, 2, 28, 9, 0, 0), Next(7)["NextRunDateTime"]);
        // A run-once schedule still gets a next date but is switched off.
        DataRow once = Next(6);
        Assert.Equal(new DateTime(2030, 1, 1, 9, 0, 0), once["NextRunDateTime"]);
        Assert.False((bool)once["Active"]);
    }

    [Fact]
    public void WeeklyScheduleMovesToTheNextChosenWeekDay()
    {
        Assert.Equal(new DateTime(2026, 12, 16, 10, 0, 0), Next(2)["NextRunDateTime"]); // Monday of 135: Wednesday
        Assert.Equal(new DateTime(2026, 12, 23, 10, 0, 0), Next(3)["NextRunDateTime"]); // Friday, the last of 35: Wednesday
        Assert.Equal(new DateTime(2026, 12, 18, 10, 0, 0), Next(4)["NextRunDateTime"]); // Thursday not in 35: Friday
        Assert.Equal(new DateTime(2026, 12, 23, 10, 0, 0), Next(10)["NextRunDateTime"]); // Saturday after 35: Wednesday
    }

    [Fact]
    public void ScheduleEndsWhenTheNextRunPassesTheEndDate()
    {
        // When the computed run passes the end date, the row keeps that date and turns inactive;
        // schedule 7 has not reached such a limit.
        DataRow ended = Next(5);
        Assert.Equal(new DateTime(2030, 1, 2, 9, 0, 0), ended["NextRunDateTime"]);
        Assert.False((bool)ended["Active"]);
        Assert.True((bool)Next(7)["Active"]);
    }

    [Fact]
    public void SetNextRunDateTimeOfTheApplicationMovesOnlyActiveDueSchedules()
    {
        // Setting schedule 2's next run in the past makes it due, so the application-wide call
        // moves it.
        Db.Scalar("UPDATE ScheConf SET NextRunDateTime = '2026-01-05 10:00' WHERE ScheConfID = 2");
        Assert.True(logic.SetNextRunDateTime(ApplicationName.Power));
        DateTime next = (DateTime)logic.GetSchedule(ApplicationName.Power, 1)["NextRunDateTime"];
        // The daily schedule moves relative to now rather than one step from its old date, and it
        // keeps its 09:00 time.
        Assert.InRange(next, DateTime.Now, DateTime.Now.AddDays(1));
        Assert.Equal(new TimeSpan(9, 0, 0), next.TimeOfDay);
        DateTime weekly = (DateTime)logic.GetSchedule(ApplicationName.Power, 2)["NextRunDateTime"]; // 135 from now on
        Assert.InRange(weekly, DateTime.Now, DateTime.Now.AddDays(3));
        Assert.Equal(new TimeSpan(10, 0, 0), weekly.TimeOfDay);
        Assert.Contains(weekly.DayOfWeek, new[] { DayOfWeek.Monday, DayOfWeek.Wednesday, DayOfWeek.Friday });
        // Schedule 8 keeps its stored time, since it is one the application-wide call must leave
        // alone.
        Assert.Equal(new DateTime(2026, 1, 1, 9, 0, 0), logic.GetSchedule(ApplicationName.Power, 8)["NextRunDateTime"]);
    }

    [Fact]
    public void SaveScheduleHistoryStoresTheRow()
    {
        DBParameters history = new DBParameters();
        history.Add(new DBParameter("ScheConfID", 1));
        history.Add(new DBParameter("StarDateTime", new DateTime(2026, 12, 13, 9, 0, 0)));
        history.Add(new DBParameter("Status", "Success"));
        Assert.True(logic.SaveScheduleHistory(history));
        Assert.Equal("Success", Db.Scalar("SELECT Status FROM ScheHist WHERE ScheConfID = 1"));
    }

    [Fact]
    public void GetAutoGroupCodePadsTheSeriesNumber()
    {
        // A repeated prefix continues its series, and a longer prefix leaves fewer digits so the
        // code stays six characters; a three-letter prefix comes back alone, with no digits.
        Assert.Equal("000001", logic.GetAutoGroupCode(""));
        Assert.Equal("000002", logic.GetAutoGroupCode(""));
        Assert.Equal("G00001", logic.GetAutoGroupCode("G"));
        Assert.Equal("AB0001", logic.GetAutoGroupCode("AB"));
        Assert.Equal("ABC", logic.GetAutoGroupCode("ABC"));
        Assert.Equal(3L, Db.Scalar("SELECT COUNT(*) FROM AutoCode"));
    }
}
