/*
 * Shifts each background against camera movement by a per-axis scale every frame, and keeps this
 * object horizontally under the main camera.
 */
using UnityEngine;

public class BackgroundParallax : MonoBehaviour
{
	public Transform[] backgrounds;

	public Vector2[] parallaxBackgroundScale;

	private Transform cam;

	private Vector3 previousCamPos;

	private float xParallax;

	private float yParallax;

	private void Awake()
	{
		cam = Camera.main.transform;
	}

	private void Start()
	{
		previousCamPos = cam.position;
	}

	private void Update()
	{
		for (int i = 0; i < this.backgrounds.Length; i++)
		{
			// With a scale x of 0.5, a camera move of +2 on x moves the layer by -1, and index i
			// must exist in parallaxBackgroundScale.
			xParallax = this.backgrounds[i].position.x + (previousCamPos.x - cam.position.x) * this.parallaxBackgroundScale[i].x;
			yParallax = this.backgrounds[i].position.y + (previousCamPos.y - cam.position.y) * this.parallaxBackgroundScale[i].y;
			this.backgrounds[i].transform.position = new Vector3(xParallax, yParallax, this.backgrounds[i].position.z);
		}
		previousCamPos = cam.position;
		TrackMainCamera();
	}

	private void TrackMainCamera()
	{
		transform.position = new Vector2(Camera.main.transform.position.x, transform.position.y);
	}
}
