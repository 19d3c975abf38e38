using System;
using System.Globalization;
using System.Net;

public partial class ModifierCfg {

	// where the date is asked from: the request for the fixed address below goes here
	// (env MODIFIER_DATE_URL, or set this field; the default is the address itself)
	public const string defaultDateUrl = "http://www.google.com";
	public static string dateUrl = Environment.GetEnvironmentVariable ("MODIFIER_DATE_URL") ?? defaultDateUrl;

	class DateRequestCreator : IWebRequestCreate {
		public WebRequest Create (Uri uri) {
			return WebRequest.CreateHttp (dateUrl);
		}
	}

	static ModifierCfg () {
		WebRequest.RegisterPrefix (defaultDateUrl, new DateRequestCreator ());
	}

	// the server's Date header is the current date; FixedUpdate then picks the week's modifiers
	static void ReadGetDateAndTimeCallback (IAsyncResult ar) {
		HttpWebRequest webRequest = (HttpWebRequest)ar.AsyncState;
		WebResponse response = null;
		try {
			response = webRequest.EndGetResponse (ar);
		} catch (WebException e) {
			response = e.Response; // an error page still carries the date
		} catch (Exception) {
		}
		if (response != null) {
			DateTime date;
			if (DateTime.TryParseExact (response.Headers["Date"], "r", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) {
				currentTempDate = date;
			}
			response.Close ();
		}
		canCheck = true;
	}
}
