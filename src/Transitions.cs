/*
 * Scrolls a scenery transition to the left. ActiveTransition places it ahead of the player, shows
 * the current and next scenery sprites and crossfades to the next track. Touching the player
 * switches the scenery and resumes item spawning, with GenerateLevel's transitionInScene flag
 * linking the two steps.
 */
using UnityEngine;

public class Transitions : MonoBehaviour
{
    public Sprite[] spritesTranstions;
    public SpriteRenderer spriteRenderer01, spriteRenderer02;
    public float speed;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            // The flag is cleared right after the switch, so further trigger contacts do nothing.
            if (GenerateLevel.instance.transitionInScene == true)
            {
                GenerateLevel.instance.ChangeScenery();
                Invoke("Disable", 1);
                GenerateLevel.instance.transitionInScene = false;
                GenerateLevel.instance.SpawnItems();
            }


        }
    }

    void ChooseSprite()
    {
        // Scenery indices index spritesTranstions directly, so the sprite order must follow the
        // scenery order.
        spriteRenderer01.sprite = spritesTranstions[GenerateLevel.instance.currentScenery];
        spriteRenderer02.sprite = spritesTranstions[GenerateLevel.instance.nextScenery];

    }
    public void ActiveTransition()
    {
        // Pending SpawnItems invokes are cancelled for the length of the transition; the trigger
        // restarts spawning.
        GenerateLevel.instance.CancelInvoke("SpawnItems");
        GenerateLevel.instance.transitionInScene = true;
        ChooseSprite();
        transform.position = new Vector3(DesnecessauroController.instance.transform.position.x + GenerateLevel.instance.positionShowTransition, transform.position.y);
        gameObject.SetActive(true);
        // Passes the scenery index as a musicsClips index with a 1 s fade, split into 0.5 s out
        // and 0.5 s in.
        SoundManager.instance.PlayBackgroundMusic(GenerateLevel.instance.nextScenery, 1f);

    }
    void Disable()
    {
        gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the object moves speed
        // units per second to the left.
        transform.Translate(new Vector3(-speed * Time.deltaTime, 0));

    }
}
