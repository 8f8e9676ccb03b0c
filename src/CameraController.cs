/*
 * Moves the camera along x to stay a set offset ahead of the player once the player passes a start
 * position. While camera follow is on, it also eases both the zoom and that offset toward a
 * speed-based target.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public static CameraController instance;

	public float positionFollowPlayer;

	public float positionStartFollowPlayer;

	public Vector2 orthographicSizeMinMax;

	public Vector2 positionFollowPlayerMinMax;

	public Transform player;

	public Animator animator;

	private void Start()
	{
		instance = this;
	}

	private bool CheckStartFollow()
	{
		if (player.transform.position.x >= positionStartFollowPlayer)
		{
			return true;
		}
		return false;
	}

	private void Update()
	{
		if (DesnecessauroController.instance.cameraFollow)
		{
			// The target is velocity × 0.25 + 3, so at velocity 8 it is 5; a size of 4 with
			// deltaTime 0.02 becomes 4.02 this frame, and the ternary then clamps it into
			// orthographicSizeMinMax.
			float smoothed = Mathf.Lerp(Camera.main.orthographicSize, DesnecessauroController.instance.velocity * 0.25f + 3f, Time.deltaTime);
			Camera.main.orthographicSize = (smoothed >= this.orthographicSizeMinMax.x && smoothed <= this.orthographicSizeMinMax.y) ? smoothed : ((smoothed < this.orthographicSizeMinMax.x) ? this.orthographicSizeMinMax.x : this.orthographicSizeMinMax.y);
			smoothed = Mathf.Lerp(this.positionFollowPlayer, DesnecessauroController.instance.velocity * 0.25f + 3f, Time.deltaTime);
			this.positionFollowPlayer = ((smoothed >= this.positionFollowPlayerMinMax.x && smoothed <= this.positionFollowPlayerMinMax.y) ? smoothed : ((smoothed < this.positionFollowPlayerMinMax.x) ? this.positionFollowPlayerMinMax.x : this.positionFollowPlayerMinMax.y));
		}
		if (CheckStartFollow())
		{
			transform.position = new Vector3(player.position.x + this.positionFollowPlayer, transform.position.y, -50f);
		}
	}
}
