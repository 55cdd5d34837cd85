/*
 * Logs in to a web API with a username and password, saves the PDF minutes of finished meetings
 * into a folder, posts one task, and then stores the run's start time in settings.txt so that the
 * next run asks only for meetings changed since then. The static Url, Oauth and Wc are shared by
 * all methods. Authorize must succeed first, because it puts the bearer token on the shared
 * client. Every later call goes through OAuthSafe, which refreshes the token once on a 401 and
 * repeats the call.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using MeetingBooster.Api;
using Newtonsoft.Json;

namespace ApiExample
{
    class Program
    {

        /// <summary>
        /// Base address taken from the first argument; every endpoint path is appended to it.
        /// </summary>
        static string Url;
        /// <summary>
        /// Latest token response; HandleTokenRefresh uses its refresh token and then replaces it.
        /// </summary>
        static JSOAuthResponse Oauth;
        /// <summary>
        /// The one client used for every request; its Authorization header always carries the
        /// current bearer token.
        /// </summary>
        static WebClient Wc = null;

        /// <summary>
        /// Returns false on an HTTP failure; exceptions that are not a WebException, such as a JSON
        /// parse error, are not caught here.
        /// </summary>
        static bool Authorize(string username, string password)
        {

            // Encoding keeps characters such as & or = in the credentials from splitting the form
            // body.
            var encodedPassword = HttpUtility.UrlEncode(password, Encoding.UTF8);
            var encodedUsername = HttpUtility.UrlEncode(username, Encoding.UTF8);
            var data = $"grant_type=password&username={encodedUsername}&password={encodedPassword}&app_id=Api";

            try
            {
                var oauthdata = Wc.UploadString(Url + "/oauth", data);
                Oauth = JsonConvert.DeserializeObject<JSOAuthResponse>(oauthdata);
                Wc.Headers.Add("Authorization", "Bearer " + Oauth.access_token);
            }
            catch (WebException e)
            {
                var response = e.Response as HttpWebResponse;
                if (response == null)
                    return false;

                using (Stream stream = response.GetResponseStream())
                {
                    var error = JsonConvert.DeserializeObject<JSOAuthError>(new StreamReader(stream).ReadToEnd());
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A second failure of fn is thrown to the caller with no further refresh, so each call is
        /// retried at most once.
        /// </summary>
        static void OAuthSafe(Action fn)
        {
            try
            {
                fn();
            }
            catch (WebException e)
            {
                if (!HandleTokenRefresh(e))
                {
                    Console.WriteLine("Error from: " + e.Response?.ResponseUri?.ToString());
                    throw e;
                }
                fn();
            }
        }

        /// <summary>
        /// Returns true only after a new token is in place; if the refresh request itself fails,
        /// its WebException escapes from OAuthSafe's catch block.
        /// </summary>
        static bool HandleTokenRefresh(WebException e)
        {
            var res = e.Response as HttpWebResponse;

            //res is null on certain errors.  (DNS eror like url not valid. We should not try refresh token here, as the api call is not even sent
            if (res == null)
                return false;

            //only handle statuscode 401 here
            if (res.StatusCode != HttpStatusCode.Unauthorized)
                return false;

            var data = $"grant_type=refresh_token&refresh_token={Oauth.refresh_token}";
            // The old header is removed so the refresh request is not sent with the expired token
            // and so the Add below does not merge a second value into the header.
            Wc.Headers.Remove("Authorization");
            var oauthdata = Wc.UploadString(Url + "/oauth", data);
            Oauth = JsonConvert.DeserializeObject<JSOAuthResponse>(oauthdata);
            Wc.Headers.Add("Authorization", "Bearer " + Oauth.access_token);
            return true;
        }

        /// <summary>
        /// For example, host "Ann", date "5/3/2021" and title "Budget" give "Ann
        /// 5/3/2021Budget.pdf". The name is cut to 120 characters before ".pdf" is added, so it is
        /// at most 124. Characters that are not allowed become underscores, which keeps the length
        /// the same.
        /// </summary>
        static string GetFileName(JSMeeting meeting)
        {
            var retval = meeting.Host.Name + " " + meeting.Start.ToShortDateString() + meeting.Title;
            if (retval.Length > 120)
                retval = retval.Substring(0, 120);

            retval += ".pdf";
            foreach (var invChar in Path.GetInvalidFileNameChars())
                retval = retval.Replace(invChar, '_');
            return retval;
        }
        /// <summary>
        /// Asks for meetings five at a time. The server's paging-next header gives the next skip
        /// value, and a missing or empty header ends the loop.
        /// </summary>
        static void GetMinutes(string destfolder, DateTime? lastmodified)
        {
            int skip = 0;

            while (true)
            {
                string url = Url + "/api/v1/meetings/list?maxResults=5&skip=" + skip.ToString();
                if (lastmodified.HasValue)
                    url += "&lastmodified=" + lastmodified.Value.ToIso8601();

                string data = "";
                OAuthSafe(() =>
                {
                    data = Encoding.UTF8.GetString(Wc.DownloadData(url));
                });

                // Read at once, because the minutes downloads below overwrite the client's
                // response headers.
                var next = Wc.ResponseHeaders.Get("paging-next");

                JSMeeting[] meetings = JsonConvert.DeserializeObject<JSMeeting[]>(data);

                foreach (var meeting in meetings)
                {
                    // Meetings with no actual end have not finished, so no minutes are fetched for
                    // them.
                    if (!meeting.ActualEnd.HasValue)
                        continue;

                    Console.WriteLine(meeting.Title);
                    var path = Path.Combine(destfolder, GetFileName(meeting));
                    var timeZone = System.TimeZone.CurrentTimeZone.StandardName;
                    // This reuses url; the list address is rebuilt at the top of the loop, so the
                    // next page is unaffected.
                    url = Url + string.Format("/api/v1/meetings/minutes?id={0}&timezone={1}", meeting.Id, timeZone);
                    OAuthSafe(() =>
                    {
                        Wc.DownloadFile(url, path);
                    });
                }

                if (String.IsNullOrEmpty(next))
                    break;

                // A header that is not an integer throws here; Main catches the exception.
                skip = Int32.Parse(next);
            }
        }

        
        /// <summary>
        /// Serializes a fixed task as JSON, posts it, and prints the response body.
        /// </summary>
        static void SaveTask()
        {
            string url = Url + "/api/v1/tasks/save";
            var task = new
            {
                id = "0DA39273-72F2-496A-832F-39D628B3D9FC",
                meeting = new
                {
                    id = "128A5AB8-F020-4269-AE3A-43123A6B0A48"
                },
                expires = "2021-05-17T08:21:10Z",
                title = "Remember to buy beer for birthday party",
                priority = 0,
                status = 1,
                description = ""
            };

            string dataString = JsonConvert.SerializeObject(task);
            // The header stays on the shared client for any later request.
            Wc.Headers.Add(HttpRequestHeader.ContentType, "application/json");

            OAuthSafe(() => Console.WriteLine(Wc.UploadString(new Uri(url), "POST", dataString)));

        }

        /// <summary>
        /// Returns -1 for missing arguments, a missing folder or a failed login. It returns -2 for
        /// a 403 and 0 otherwise, including after other exceptions that were caught and printed.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Count() < 4)
            {
                Console.WriteLine("Parameters: url folder email password");
                Console.WriteLine("Example: http://company.service.example c:\\minutes myemail@company.example mysecret");
                Console.WriteLine("Note: The user must have read access to all the meetingss");
                return -1;
            }

            Url = args[0];
            string destinationFolder = args[1];
            string username = args[2];
            string password = args[3];

            if (!Directory.Exists(destinationFolder))
            {
                Console.WriteLine(string.Format("The destination folder \"{0}\"does not exist", destinationFolder));
                return -1;
            }

            try
            {

                DateTime? lastModified = null;

                var timestampfile = Path.Combine(destinationFolder, "settings.txt");
                if (File.Exists(timestampfile))
                {
                    var val = File.ReadAllText(timestampfile);
                    // The file holds the tick count of the previous run's start time.
                    lastModified = new DateTime(Int64.Parse(val));
                }

                // Taken before any download, so meetings changed while this run is working are
                // fetched again next time.
                var now = DateTime.UtcNow;

                using (Wc = new WebClient())
                {

                    if (!Authorize(username, password))
                    {
                        Console.Error.WriteLine("Failed to authenticate");
                        return -1;
                    }

                    GetMinutes(destinationFolder, lastModified);
                    SaveTask();
                } ;

                // Reached only when nothing threw and login succeeded, so a failed run keeps the
                // old timestamp.
                File.WriteAllText(timestampfile, now.Ticks.ToString());
            }
            catch (Exception e)
            {
                // Only a 403 response gets its own message and exit code; every other exception
                // prints its message and stack trace and falls through to return 0.
                WebException webException = e as WebException;
                if (webException != null && webException.Response != null)
                {
                    var response = webException.Response as HttpWebResponse;
                    if (response != null && response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        //The authenticated user does not have access to this meeting
                        Console.Error.WriteLine("You do not have access. (The user must have acces to read all meetings in MeetingBooster");
                        return -2;
                    }

                           
                }

                Console.Error.WriteLine("Exception: " + e.Message);
                Console.Error.WriteLine(e.StackTrace);
            }

            return 0;

        }
    }
}
