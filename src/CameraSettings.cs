/*
 * On start, sets the home container's grid spacing for three rounded screen aspect ratios and
 * scales the home particle transform from the main camera's orthographic view size.
 */
using UnityEngine;
using UnityEngine.UI;
public class CameraSettings : MonoBehaviour
{
    float aspectRatio;
	private void Start()
	{
		aspectRatio = (float)Screen.width / (float)Screen.height;
		// Rounding to two decimals lets the exact comparisons match: 1920x1080 gives 1.7777…,
		// which becomes 178/100 = 1.78 and selects the 1600 spacing. Any other ratio leaves the
		// spacing unchanged.
		aspectRatio = Mathf.Round(aspectRatio * 100) / 100;
		if (aspectRatio == 1.78f)
		{
			HomeManager.instance.container.GetComponent<GridLayoutGroup>().spacing = new Vector2(1600, 0);
		}
		else if (aspectRatio == 2.17f)
		{
			HomeManager.instance.container.GetComponent<GridLayoutGroup>().spacing = new Vector2(1900, 0);
		}
		else if (aspectRatio == 1.33f)
		{
			HomeManager.instance.container.GetComponent<GridLayoutGroup>().spacing = new Vector2(1280, 0);
		}

		float vertExtent_unit = Camera.main.orthographicSize * 2f;
		float horzExtent_unit = vertExtent_unit * Screen.width / Screen.height;

		vertExtent_unit = vertExtent_unit / 10f + 0.2f;
		horzExtent_unit = horzExtent_unit / 10f;

		HomeManager.instance.particle.localPosition = new Vector3(4.5f, 0f, -3f);
		HomeManager.instance.particle.localScale = new Vector3(horzExtent_unit * 10f + 9f, 1f, vertExtent_unit * 10f + 6f);
	}
}
