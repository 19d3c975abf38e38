using UnityEngine;

public class AspectRatioScript : MonoBehaviour
{
	private void Start()
	{
		float num = 16f / 9f;
		float num2 = (float)Screen.width / (float)Screen.height / num;
		Camera component = GetComponent<Camera>();
		if (num2 < 1f)
		{
			Rect rect = component.rect;
			rect.width = 1f;
			rect.height = num2;
			rect.x = 0f;
			rect.y = (1f - num2) / 2f;
			component.rect = rect;
			return;
		}
		float width = 1f / num2;
		Rect rect2 = component.rect;
		rect2.width = width;
		rect2.height = 1f;
		rect2.x = (1f - width) / 2f;
		rect2.y = 0f;
		component.rect = rect2;
	}
}
