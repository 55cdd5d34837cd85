// Stand-in for the MeetingBooster server, which can't be had here: a small working replacement that serves
// only the calls ApiExample makes (/oauth, /api/v1/meetings/list, /api/v1/meetings/minutes, /api/v1/tasks/save)
// from a JSON data file. Command line: --urls, --data (default: data.json beside it), --lifetime (seconds, default 3600).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using MeetingBooster.Api;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MeetingBoosterServer
{
    public class User
    {
        public string Email { get; set; }
        public string Name { get; set; }
        public string Password { get; set; }
        public bool Admin { get; set; }
    }

    public class Data
    {
        public List<User> Users { get; set; }
        public List<JSMeeting> Meetings { get; set; }
    }

    class Program
    {
        static Data Data;
        static int Lifetime;
        static readonly ConcurrentDictionary<string, (User User, DateTime Expires)> AccessTokens = new ConcurrentDictionary<string, (User, DateTime)>();
        static readonly ConcurrentDictionary<string, User> RefreshTokens = new ConcurrentDictionary<string, User>();
        static readonly ConcurrentDictionary<string, JSTask> Tasks = new ConcurrentDictionary<string, JSTask>();

        static void Main(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            Data = JsonConvert.DeserializeObject<Data>(File.ReadAllText(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json")));
            Lifetime = builder.Configuration.GetValue("lifetime", 3600);

            var app = builder.Build();
            app.Use(Authenticate);
            app.MapPost("/oauth", OAuth);
            app.MapGet("/api/v1/meetings/list", ListMeetings);
            app.MapGet("/api/v1/meetings/minutes", Minutes);
            app.MapPost("/api/v1/tasks/save", SaveTask);
            app.Run();
        }

        static Task Write(HttpContext context, int status, object value)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            return context.Response.WriteAsync(JsonConvert.SerializeObject(value));
        }

        static string NewToken()
        {
            return Convert.ToHexString(RandomNumberGenerator.GetBytes(20));
        }

        static async Task OAuth(HttpContext context)
        {
            // Read as a form whatever the Content-Type says: the client sends none, or application/json
            var form = HttpUtility.ParseQueryString(await new StreamReader(context.Request.Body).ReadToEndAsync());
            User user = null;
            if (form["grant_type"] == "password")
                user = Data.Users.FirstOrDefault(u => string.Equals(u.Email, form["username"], StringComparison.OrdinalIgnoreCase) && u.Password == form["password"]);
            else if (form["grant_type"] == "refresh_token")
                RefreshTokens.TryRemove(form["refresh_token"] ?? "", out user);

            if (user == null)
            {
                await Write(context, 400, new JSOAuthError { error = "invalid_grant", error_description = "Wrong email, password or refresh token", error_state = JSOAuthError.JSOAuthErrorState.FAILEDLOGIN });
                return;
            }

            var response = new JSOAuthResponse { access_token = NewToken(), refresh_token = NewToken(), expires_in = Lifetime };
            AccessTokens[response.access_token] = (user, DateTime.UtcNow.AddSeconds(Lifetime));
            RefreshTokens[response.refresh_token] = user;
            await Write(context, 200, response);
        }

        static Task Authenticate(HttpContext context, Func<Task> next)
        {
            if (context.Request.Path.StartsWithSegments("/api/v1"))
            {
                string header = context.Request.Headers.Authorization;
                if (header == null || !header.StartsWith("Bearer ") || !AccessTokens.TryGetValue(header.Substring(7), out var token) || token.Expires < DateTime.UtcNow)
                {
                    context.Response.StatusCode = 401;
                    return Task.CompletedTask;
                }
                context.Items["user"] = token.User;
            }
            return next();
        }

        static JSMeeting FindMeeting(string id)
        {
            return Data.Meetings.FirstOrDefault(m => string.Equals(m.Id, id, StringComparison.OrdinalIgnoreCase));
        }

        static Task ListMeetings(HttpContext context)
        {
            var query = context.Request.Query;
            int maxResults = int.Parse(query["maxResults"]);
            int skip = int.Parse(query["skip"]);
            IEnumerable<JSMeeting> meetings = Data.Meetings.OrderBy(m => m.Start);
            if (!string.IsNullOrEmpty(query["lastmodified"]))
            {
                var lastModified = DateTime.ParseExact(query["lastmodified"], "s", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
                meetings = meetings.Where(m => m.ModifiedTime >= lastModified);
            }

            var found = meetings.ToList();
            if (skip + maxResults < found.Count)
                context.Response.Headers["paging-next"] = (skip + maxResults).ToString();
            return Write(context, 200, found.Skip(skip).Take(maxResults));
        }

        static Task Minutes(HttpContext context)
        {
            var meeting = FindMeeting(context.Request.Query["id"]);
            var user = (User)context.Items["user"];
            string zoneName = context.Request.Query["timezone"];
            var zone = TimeZoneInfo.GetSystemTimeZones().FirstOrDefault(z => z.Id == zoneName || z.StandardName == zoneName);
            if (meeting == null)
                context.Response.StatusCode = 404;
            else if (!user.Admin && meeting.Host?.Email != user.Email && !meeting.Invitations.Any(i => i.User?.Email == user.Email))
                context.Response.StatusCode = 403;
            else if (zone == null)
                context.Response.StatusCode = 400;
            else
            {
                Func<DateTime?, string> show = time => time.HasValue ? TimeZoneInfo.ConvertTimeFromUtc(time.Value, zone).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) : "";
                var lines = new List<string>
                {
                    meeting.Title,
                    "Host: " + meeting.Host?.Name,
                    "Location: " + meeting.Location,
                    "Purpose: " + meeting.Purpose,
                    "Times in " + zone.Id,
                    "Scheduled: " + show(meeting.Start) + " - " + show(meeting.End),
                    "Held: " + show(meeting.ActualStart) + " - " + show(meeting.ActualEnd),
                    "Invitations:"
                };
                lines.AddRange(meeting.Invitations.Select(i => "  " + i.User?.Name + ": " + i.Status));
                context.Response.ContentType = "application/pdf";
                return context.Response.Body.WriteAsync(Pdf(lines)).AsTask();
            }
            return Task.CompletedTask;
        }

        // A one-page PDF in plain PDF syntax, one line of Helvetica text a string
        static byte[] Pdf(IEnumerable<string> lines)
        {
            var content = new StringBuilder("BT /F1 12 Tf 16 TL 50 800 Td");
            foreach (var line in lines)
                content.Append(" (" + line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '");
            content.Append(" ET");
            var objects = new[]
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream"
            };

            // Latin-1 writes one byte a character, so a length in characters is an offset in bytes
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                pdf.Append(offset.ToString("D10") + " 00000 n \n");
            pdf.Append("trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }

        static async Task SaveTask(HttpContext context)
        {
            var body = JObject.Parse(await new StreamReader(context.Request.Body).ReadToEndAsync());
            var meeting = FindMeeting((string)body["meeting"]?["id"]);
            if (meeting == null)
            {
                context.Response.StatusCode = 404;
                return;
            }

            var user = (User)context.Items["user"];
            var task = new JSTask
            {
                Id = (string)body["id"] ?? Guid.NewGuid().ToString(),
                Subject = (string)body["title"],
                DueDate = (DateTime?)body["expires"],
                Priority = (int?)body["priority"] ?? 0,
                Description = (string)body["description"],
                Creator = new JSUserUI { Name = user.Name, Email = user.Email },
                Meeting = meeting
            };
            Tasks[task.Id] = task;
            await Write(context, 200, task);
        }
    }
}
