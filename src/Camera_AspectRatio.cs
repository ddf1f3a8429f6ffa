/*
 * Fits the camera and gradient plane to the screen's aspect ratio once at start. The ratio picks
 * an orthographic size, a transition height on the game manager and an extra plane height offset.
 * The plane is then scaled from the main camera's view size.
 */
using UnityEngine;

public class Camera_AspectRatio : MonoBehaviour {

    public GameObject gredient_panel;
    private float aspectRatio;

    void Start() {
        aspectRatio = (float)Screen.width / (float)Screen.height;
        float heightOffset = 0.2f;

        // Rounding to two decimals lets common ratios match exact constants, e.g. 1920/1080 =
        // 1.777... becomes 1.78.
        aspectRatio = Mathf.Round(aspectRatio * 100.0f) / 100.0f;

        if (aspectRatio == 1.78f) {//      16:9
            heightOffset += 0.35f;
            GameManagerScript.instance.mainCamera.orthographicSize = 4.8f;
            GameManagerScript.instance.addHeightForMoreTranstion = 5.5f;
        } else if (aspectRatio == 2.17f) {//   iPhone X
            heightOffset += 0.35f;
            GameManagerScript.instance.mainCamera.orthographicSize = 4.85f;
            GameManagerScript.instance.addHeightForMoreTranstion = 6f;
        } else if (aspectRatio == 1.33f) {//   4:3tablat
            GameManagerScript.instance.mainCamera.orthographicSize = 7f;
            GameManagerScript.instance.addHeightForMoreTranstion = 6.5f;
        } else if (aspectRatio == 1.6f) {//  16:10
            heightOffset += 0.35f;
            GameManagerScript.instance.mainCamera.orthographicSize = 5.1f;
            GameManagerScript.instance.addHeightForMoreTranstion = 5.75f;
        } else if (aspectRatio == 1.67f) {//  5:3
            GameManagerScript.instance.mainCamera.orthographicSize = 5f;
            GameManagerScript.instance.addHeightForMoreTranstion = 5.5f;
        } else if (aspectRatio == 1.5f) {//   3:2
            GameManagerScript.instance.mainCamera.orthographicSize = 6f;
            GameManagerScript.instance.addHeightForMoreTranstion = 5.75f;
        } else {
            heightOffset += 0.35f;
            GameManagerScript.instance.mainCamera.orthographicSize = 5f;
            GameManagerScript.instance.addHeightForMoreTranstion = 5.5f;
        }


        // Perform gradient plane resizing to fit in the current camera orthographicsize.
        float height = Camera.main.orthographicSize * 2.0f;
        float width = height * Screen.width / Screen.height;
        // Example: size 4.8 at 1920x1080 gives height 9.6 and width about 17.07, so the plane
        // scale becomes about (1.71, 1, 0.96 + 0.55 = 1.51).
        height = height / 10.0f + heightOffset;
        width /= 10;
        gredient_panel.transform.localScale = new Vector3(width, 1, height); // Resizing gredient plane.

    }
}
