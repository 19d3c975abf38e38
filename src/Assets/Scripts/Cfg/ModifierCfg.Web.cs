using System;
using System.Globalization;
using System.Net;

public partial class ModifierCfg {

	// where the date is asked from (default: the address the game used; env MODIFIER_DATE_URL or this field point it elsewhere)
	public static string dateUrl = Environment.GetEnvironmentVariable ("MODIFIER_DATE_URL") ?? "http://www.google.com";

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
