using UnityEngine;

public class AspectRatioScript : MonoBehaviour
{
	private void Start()
	{
		float targetAspect = 16f / 9f;
		float scaleHeight = (float)Screen.width / (float)Screen.height / targetAspect;
		Camera cam = GetComponent<Camera>();
		if (scaleHeight < 1f)
		{
			Rect letterbox = cam.rect;
			letterbox.width = 1f;
			letterbox.height = scaleHeight;
			letterbox.x = 0f;
			letterbox.y = (1f - scaleHeight) / 2f;
			cam.rect = letterbox;
			return;
		}
		float width = 1f / scaleHeight;
		Rect pillarbox = cam.rect;
		pillarbox.width = width;
		pillarbox.height = 1f;
		pillarbox.x = (1f - width) / 2f;
		pillarbox.y = 0f;
		cam.rect = pillarbox;
	}
}
