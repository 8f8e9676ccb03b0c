/*
 * Loops background layers: on each physics step, any layer whose local x has reached its reset
 * threshold jumps back to its start position.
 */
using UnityEngine;

public class BackgroundGenerate : MonoBehaviour
{
	public Transform[] layers;

	public float[] positionsLayersReset;

	public Vector2[] originalPositionLayers;

	private void FixedUpdate()
	{
		CheckPosition();
	}

	private void CheckPosition()
	{
		for (int i = 0; i < this.layers.Length; i++)
		{
			if (this.layers[i].transform.localPosition.x <= this.positionsLayersReset[i])
			{
				this.layers[i].transform.localPosition = this.originalPositionLayers[i];
			}
		}
	}
}
