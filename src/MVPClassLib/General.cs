/*
 * Small helpers for parsing text to numbers and for per-user state kept in the Session, through
 * which CurrentUser stores the logged-in user's id.
 */
using System.Web;

namespace MVPClassLib.General
{
    public static class Util
    {
        /// <summary>The number that the text holds, or 0 for text that is not a number.</summary>
        public static int String2Int(string value)
        {
            int result;
            return int.TryParse(value, out result) ? result : 0;
        }
    }

    /// <summary>Per-user state, kept in the Session.</summary>
    public static class StateManager
    {
        public static void SaveState(string key, object value)
        {
            HttpContext.Current.Session[key] = value;
        }

        public static T GetState<T>(string key)
        {
            // With a missing key and a value-type T, the cast of null throws, so callers test
            // Exist first, as LoggedInUserId does.
            return (T)HttpContext.Current.Session[key];
        }

        public static bool Exist(string key)
        {
            return HttpContext.Current.Session[key] != null;
        }
    }

    public static class CurrentUser
    {
        public static int LoggedInUserId
        {
            // Gives 0 until an id has been saved in this session.
            get { return StateManager.Exist("LoggedInUserId") ? StateManager.GetState<int>("LoggedInUserId") : 0; }
            set { StateManager.SaveState("LoggedInUserId", value); }
        }
    }

    public class Message
    {
    }
}
