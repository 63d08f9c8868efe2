using UnityEngine;

public class CameraAspect : MonoBehaviour {

	// Use this for initialization
	void Start () {

        // Original aspect ratio of the game.
        float targetAspect = 960.0f / 510.0f;

        // Determine the game window's current aspect ratio.
        float windowAspect = (float)Screen.width / (float)Screen.height;

        // Current viewport height should be scaled by this amount.
        float scaleHeight = windowAspect / targetAspect;

        // Get a reference to the main Camera component.
        Camera camera = GetComponent<Camera>();

        // If scaled height is less than current height, add letterbox.
        if (scaleHeight < 1.0f)
		{
            // Letterbox example: a 4:3 window gives 1.333 / 1.882 = 0.708, so the view is 0.708 of
            // the screen high and starts 0.146 up to center it.
            Rect rect = camera.rect;

            rect.width = 1.0f;
            rect.height = scaleHeight;
            rect.x = 0;
            rect.y = (1.0f - scaleHeight) / 2.0f;

			camera.rect = rect;
		}
        // If scaled height is greater than current height, add "column box"
		else
		{
            // Reverse calculation.
            float scaleWidth = 1.0f / scaleHeight;

            // Column box example: a 21:9 window gives scaleHeight 1.24, so the view is 0.806 wide
            // and starts 0.097 from the left.
            Rect rect = camera.rect;

            rect.width = scaleWidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scaleWidth) / 2.0f;
            rect.y = 0;

			camera.rect = rect;
		}
	}
}
