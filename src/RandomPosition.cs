/*
 * On enable, keeps x and draws y between the first two entries, both ends included; converting
 * from Vector2 sets z to 0.
 */
using UnityEngine;

public class RandomPosition : MonoBehaviour
{
    public float[] randomPosition;

    private void OnEnable()
    {
        gameObject.transform.position = new Vector2(
            gameObject.transform.position.x,
            UnityEngine.Random.Range(randomPosition[0], randomPosition[1])
        );
    }
}
