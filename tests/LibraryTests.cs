/*
 * Unit tests of the MeetingBooster.Api model types and helpers that run in process, with no
 * server. NewMeeting and NewPattern build a fresh fixture on each call, so a test can change one
 * copy and compare it with an untouched one. The tests fix the JSON round trip of recurrence
 * patterns, which members HashGenerator counts, the equality rules of patterns and invitations,
 * the fallbacks of JSTask's display values and the date format of ToIso8601.
 */
using System;
using System.Collections.Generic;
using MeetingBooster.Api;
using Newtonsoft.Json;
using Xunit;

namespace ApiExample.Tests
{
    public class LibraryTests
    {
        static JSMeeting NewMeeting()
        {
            // A meeting with a host and one accepted invitation; Invitations is filled with Add
            // and never assigned, so the test relies on JSMeeting creating that list itself.
            var meeting = new JSMeeting
            {
                Title = "Budget",
                Start = new DateTime(2026, 3, 2, 9, 0, 0, DateTimeKind.Utc),
                Host = new JSUserUI { Name = "Anna", Email = "anna@company.example" }
            };
            meeting.Invitations.Add(new JSInvitation { User = new JSUserUI { Email = "bo@company.example" }, Status = "ACCEPTED" });
            return meeting;
        }

        static JSRecurrencePattern NewPattern()
        {
            // A weekly pattern with Interval, EndDate and DayOfMonth left unset;
            // RecurrencePatternsCompareWithOrWithoutExceptions changes these one at a time against
            // a second copy.
            var pattern = new JSRecurrencePattern
            {
                StartDate = new DateTime(2026, 1, 5, 8, 0, 0, DateTimeKind.Utc),
                RecurrenceType = JSRecurrencePattern.JSRecurrenceTypes.WEEKLY,
                DayOfWeekMask = 34,
                Duration = 60
            };
            // The exception moves the second occurrence by one day: OriginalDate is StartDate plus
            // 7 days and the new StartDate is StartDate plus 8.
            pattern.Exceptions.Add(new JSRecurrenceException { OriginalDate = pattern.StartDate.AddDays(7), StartDate = pattern.StartDate.AddDays(8), Duration = 60 });
            return pattern;
        }

        [Fact]
        public void RecurrencePatternJsonKeepsDayOfWeekMaskAsNumber()
        {
            var json = JsonConvert.SerializeObject(NewPattern());

            // The mask must be written as the plain number 34, and the enum-typed _DayOfWeekMask
            // must stay out of the JSON.
            Assert.Contains("\"DayOfWeekMask\":34", json);
            Assert.DoesNotContain("_DayOfWeekMask", json);
            var read = JsonConvert.DeserializeObject<JSRecurrencePattern>(json);
            // After reading back, 34 must appear in the typed member as Monday | Friday, so both
            // members show one value; IsEqual against a new fixture then checks that nothing was
            // lost, including the exception.
            Assert.Equal(JSRecurrencePattern.JSRecurrenceDaysOfWeek.Monday | JSRecurrencePattern.JSRecurrenceDaysOfWeek.Friday, read._DayOfWeekMask);
            Assert.True(read.IsEqual(NewPattern()));
        }

        [Fact]
        public void HashLeavesOutIgnoreHashMembersAndFollowsNestedOnes()
        {
            var meeting = NewMeeting();
            var hash = HashGenerator.HashFromObject(meeting);

            meeting.Id = "another id";
            meeting.ModifiedTime = DateTime.UtcNow;
            meeting.Host.Name = "Anna B.";
            // Changing Id, ModifiedTime and the host's Name must leave the hash unchanged, so all
            // three are left out, the last even though it sits in a nested object.
            Assert.Equal(hash, HashGenerator.HashFromObject(meeting));

            // A change inside an invitation list element must change the hash, so hashing goes
            // into list elements.
            meeting.Invitations[0].Status = "DECLINED";
            var invitationHash = HashGenerator.HashFromObject(meeting);
            Assert.NotEqual(hash, invitationHash);
            meeting.Title = "Budget 2";
            Assert.NotEqual(invitationHash, HashGenerator.HashFromObject(meeting));
            // Two anonymous objects that differ only in one string list element must hash
            // differently, so the list's contents, not only its presence, enter the hash.
            Assert.NotEqual(HashGenerator.HashFromObject(new { Tags = new List<string> { "a" }, Days = new List<int> { 1 } }),
                HashGenerator.HashFromObject(new { Tags = new List<string> { "b" }, Days = new List<int> { 1 } }));

            // Title with Location is accepted, while adding ModifiedTime, which the hash leaves
            // out as shown above, is rejected.
            Assert.True(HashGenerator.HasProperties(typeof(JSMeeting), new[] { "Title", "Location" }));
            Assert.False(HashGenerator.HasProperties(typeof(JSMeeting), new[] { "Title", "ModifiedTime" }));
        }

        [Fact]
        public void RecurrencePatternsCompareWithOrWithoutExceptions()
        {
            var pattern = NewPattern();
            var other = NewPattern();
            // pattern keeps the Interval that NewPattern leaves and other sets 1; the two must
            // still compare equal.
            other.Interval = 1;
            Assert.True(pattern.IsEqual(other));

            other.Exceptions[0].Duration = 90;
            Assert.False(pattern.IsEqual(other));
            // With false as the second argument the exceptions are skipped, so their 60 against 90
            // minute durations no longer matter.
            Assert.True(pattern.IsEqual(other, false));
            other = NewPattern();
            // other is rebuilt before each change, so EndDate and then DayOfMonth each break
            // equality on their own.
            other.EndDate = pattern.StartDate.AddMonths(1);
            Assert.False(pattern.IsEqual(other));
            other = NewPattern();
            other.DayOfMonth = 15;
            Assert.False(pattern.IsEqual(other));
        }

        [Fact]
        public void InvitationsCompareFlagsOnlyWhenBothHaveThem()
        {
            var invitation = new JSInvitation { User = new JSUserUI { Email = "bo@company.example" }, Status = "ACCEPTED", Required = true };
            var other = new JSInvitation { User = new JSUserUI { Email = "bo@company.example" }, Status = "ACCEPTED", IsCoHost = true };
            // Required is set only on the first and IsCoHost only on the second, yet they compare
            // equal.
            Assert.True(invitation.Equals(other));

            // Once both have Required, differing values make them unequal.
            other.Required = false;
            Assert.False(invitation.Equals(other));
            other.Required = true;
            // Status alone differing also makes them unequal.
            other.Status = "DECLINED";
            Assert.False(invitation.Equals(other));
        }

        [Fact]
        public void TaskDisplayValuesPreferMeetingAndProjects()
        {
            // With no Meeting and no Projects, the getters return the values that were set.
            var task = new JSTask { MeetingTitle = "Set title", ProjectsString = "Set projects" };
            Assert.Equal("Set title", task.MeetingTitle);
            Assert.Equal("Set projects", task.ProjectsString);

            // Once Meeting and Projects are set, the getters derive from them instead: the
            // meeting's Title, and the project names joined with ", ", which gives "Alpha, Beta".
            task.Meeting = new JSMeetingUI { Title = "Budget" };
            task.Projects = new List<JSProjectUI> { new JSProjectUI { Name = "Alpha" }, new JSProjectUI { Name = "Beta" } };
            Assert.Equal("Budget", task.MeetingTitle);
            Assert.Equal("Alpha, Beta", task.ProjectsString);
        }

        [Fact]
        public void ToIso8601WritesSortableDate()
        {
            // The expected text has the layout of the sortable "s" format, with no fraction and no
            // zone suffix, the same format the server parses lastmodified with.
            Assert.Equal("2026-03-04T05:06:07", new DateTime(2026, 3, 4, 5, 6, 7).ToIso8601());
        }
    }
}
