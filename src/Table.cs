/*
 * Lets a table fall under physics until its x position reaches the player's, then snaps it to that
 * x, parents it to the camera and freezes its body so it moves with the view. OnEnable resets
 * this, so a reused object starts falling again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Table : MonoBehaviour
{
    bool insideCamera;
    bool tuna;
    public Rigidbody2D rb;
    public BoxCollider2D boxCollider2D;

    private void OnEnable()
    {
        insideCamera = false;
        rb.isKinematic = false;
    }

    void Update()
    {
        // insideCamera limits the hand-off to once per enable.
        if (gameObject.transform.position.x <= DesnecessauroController.instance.transform.position.x && !insideCamera)
        {
            gameObject.transform.position = new Vector2(DesnecessauroController.instance.transform.position.x, gameObject.transform.position.y);

            gameObject.transform.parent = CameraController.instance.transform;
            insideCamera = true;
            rb.isKinematic = true;
            rb.velocity = Vector2.zero;
        }
    }


    /// <summary>
    /// After the given wait in seconds, turns the body static and switches its collider off.
    /// </summary>
    IEnumerator GroundCoroutine(float time)
    {
        yield return new WaitForSeconds(time);
        rb.bodyType = RigidbodyType2D.Static;
        boxCollider2D.enabled = false;
    }
}
