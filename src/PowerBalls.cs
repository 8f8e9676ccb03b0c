/*
 * Sets up a collectible power ball whenever it is enabled: it schedules its own deactivation,
 * tints its material by its type string, and on contact with the player adds laser power, fires
 * the catch animation and plays a sound for its type. OnDisable cancels the pending timer, so a
 * reused object always starts a fresh countdown.
 */
using System;
using UnityEngine;

public class PowerBalls : MonoBehaviour
{
    public bool powerBallCatch;
    public string type;

    private void DisableGameObject()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Lifetime shrinks as speed grows: a velocity of 10 gives 3 seconds.
        // Called by name, so renaming DisableGameObject breaks this without a compile error.
        Invoke("DisableGameObject", 30/DesnecessauroController.instance.velocity);

        powerBallCatch = false;

        SpriteRenderer render = GetComponent<SpriteRenderer>();

        int scenery = GenerateLevel.instance.currentScenery;
        
        // Type strings are matched exactly and case-sensitively, and any other value leaves the
        // material untouched.
        if (type.Equals("Laser"))
        {
            // Integer Range excludes its upper bound, so this is a fifty-fifty pick between the
            // two hues.
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                render.material.SetFloat("_HueShift", 0);
            }else
            {
                render.material.SetFloat("_HueShift", 162);
            }
        }
        else if (type.Equals("Star"))
        {
            render.material.SetFloat("_HueShift", 675.27f);
            render.material.SetFloat("_Val", 2);
        }
        else if (type.Equals("Tuna"))
        {
            render.material.SetFloat("_HueShift", 0);
            render.material.SetFloat("_Val", 1);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            powerBallCatch = false;
            // Every type adds the same 0.5 of laser power; only the sound differs.
            HUD.instance.AddLaserPower(0.5f);

            gameObject.GetComponent<Animator>().SetTrigger("Catch");

            // Star has no case here, so catching a star plays no sound.
            switch (type)
            {
                case "Laser":
                    SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.POWER_BALL);
                    break;
                case "Tuna":
                    SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.POWER_BALL_TUNA);
                    break;
            }
        }
    }

    private void OnDisable()
    {
        // Without this, a timer left from an earlier activation could switch a reused object off
        // early.
        CancelInvoke();
    }
}
