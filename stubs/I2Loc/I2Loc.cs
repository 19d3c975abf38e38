// Stand-in for I2 Localization (namespace I2.Loc): keeps the current language; no language source ships, so a term's
// translation is the term itself; Localize.SetTerm writes it to the Text (or TextMesh Pro text) on the same GameObject.
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static string languageCode = "en";
		static string language = "English";

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Register()
		{
			EngineHooks.reset += () => { languageCode = "en"; language = "English"; };
		}

		public static string CurrentLanguageCode
		{
			get => languageCode;
			set
			{
				if (string.IsNullOrEmpty(value) || value == languageCode) return;
				languageCode = value;
				language = value;
				LocalizeAll();
			}
		}

		public static string CurrentLanguage
		{
			get => language;
			set
			{
				if (string.IsNullOrEmpty(value) || value == language) return;
				language = value;
				LocalizeAll();
			}
		}

		public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true)
		{
			return Term;
		}

		public static void LocalizeAll(bool Force = false)
		{
			foreach (var l in Object.FindObjectsOfType<Localize>()) l.OnLocalize(Force);
		}
	}

	public class Localize : MonoBehaviour
	{
		public string mTerm = "";
		public string mTermSecondary = "";

		public string Term
		{
			get => mTerm;
			set => SetTerm(value);
		}

		public string SecondaryTerm
		{
			get => mTermSecondary;
			set => mTermSecondary = value;
		}

		void Start()
		{
			OnLocalize();
		}

		public void SetTerm(string primary)
		{
			if (!string.IsNullOrEmpty(primary)) mTerm = primary;
			OnLocalize(true);
		}

		public void SetTerm(string primary, string secondary)
		{
			if (!string.IsNullOrEmpty(secondary)) mTermSecondary = secondary;
			SetTerm(primary);
		}

		public void OnLocalize(bool Force = false)
		{
			if (string.IsNullOrEmpty(mTerm)) return;
			string translation = LocalizationManager.GetTranslation(mTerm);
			var text = GetComponent<UnityEngine.UI.Text>();
			if (text != null) text.text = translation;
			var tmp = GetComponent<TMPro.TMP_Text>();
			if (tmp != null) tmp.text = translation;
		}
	}
}
