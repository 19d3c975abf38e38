// Stand-in for TextMesh Pro's text components (TMPro.TMP_Text, TextMeshProUGUI, TextMeshPro): they keep their text; nothing is drawn.
using UnityEngine;

namespace TMPro
{
	public class TMP_Text : MonoBehaviour
	{
		public string text = "";
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}

	public class TextMeshPro : TMP_Text
	{
	}
}
