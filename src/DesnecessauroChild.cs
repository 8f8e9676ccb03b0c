/*
 * Keeps the body's shadow under it each frame and reacts to its trigger contacts, chiefly by
 * calling singleton controllers. The shadow sits at a fixed ground height and is scaled by the
 * body's height. An obstacle hit kills the player unless the dashAux flag is set, in which case
 * the obstacle is exploded instead. Other tags update counters, power-ups, diamonds and tutorial
 * steps. The small private methods keep no state and only forward to DesnecessauroController,
 * CameraController, HUD and SoundManager.
 */
using UnityEngine;

public class DesnecessauroChild : MonoBehaviour
{
    public GameObject gameObjectExplosion;

    private void Update()
    {
        // The scale is 1 at y = -3.8 ((-3.8 - 5) / -8.8) and 0 at y = 5, so the shadow shrinks as
        // the body rises and turns negative above y = 5.
        float size = (transform.position.y - 5f) / (-8.8f);
        DesnecessauroController.instance.shadow.position = new Vector3(transform.position.x, -3.8f);
        DesnecessauroController.instance.shadow.localScale = new Vector3(size, size);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // This is the death case: playing, no invincibility of either kind, and not dashing. The
        // return skips every later check.
        if (other.CompareTag("Obstacle") || other.CompareTag("Obstacle Boss"))
        {
            if (GameController.instance.gameState.Equals("Play") && !GameController.instance.invincibility
            && !GameController.instance.invincibilityTemp && !DesnecessauroController.instance.dashAux)
            {
                DesnecessauroController.instance.Death();
                return;
            }
        }

        // This is the same test with dashAux set. Outside "Play" or while invincible, an obstacle
        // matches neither block and no later branch, so nothing happens.
        if (other.CompareTag("Obstacle") || other.CompareTag("Obstacle Boss"))
        {
            if (GameController.instance.gameState.Equals("Play") && !GameController.instance.invincibility
            && !GameController.instance.invincibilityTemp && DesnecessauroController.instance.dashAux)
            {
                GameObject explosion = Instantiate(gameObjectExplosion);
                explosion.transform.position = other.transform.position;
                explosion.SetActive(true);
                other.gameObject.SetActive(false);
                GameController.instance.obstaclesExploded++;
                return;
            }
        }

        // A Collider Item whose name is neither "Jump" nor "Bottom" is still deactivated, but adds
        // to no counter.
        if (other.CompareTag("Collider Item") && GameController.instance.gameState.Equals("Play"))
        {
            if (other.name.Equals("Jump"))
            {
                GameController.instance.obstaclesJumped++;
            }
            else if (other.name.Equals("Bottom"))
            {
                GameController.instance.obstaclesRolled++;
            }
            other.gameObject.SetActive(false);
        }
        else if (other.CompareTag("Power-Up") && GameController.instance.gameState != "Game Over")
        {
            other.gameObject.SetActive(false);
            DesnecessauroController.instance.ChoosePowerUp(other.name);
        }
        else if (other.CompareTag("Diamond"))
        {
            other.GetComponent<Animator>().SetTrigger("Catch");
            // Disabling the collider keeps the same diamond from triggering again while its Catch
            // animation plays.
            other.GetComponent<BoxCollider2D>().enabled = false;
            GameController.instance.diamonds += 1;
            HUD.instance.EnableDiamondHUD();
            SoundManager.instance.PlayVoiceAudio(SoundManager.VoiceClipsType.DIAMOND);
        }
        else if (other.name.Equals("Edge Collider"))
        {
        }
        else if (other.CompareTag("Table") && !DesnecessauroController.instance.tuna)
        {
        }
        else if (other.CompareTag("Tutorial") && GameController.instance.gameState.Equals("Play") && Tutorial.instance != null)
        {
            // The object's name must be an integer. Otherwise int.Parse throws FormatException.
            Tutorial.instance.Collision(int.Parse(other.name.ToString()));
        }
    }

    private void EndDashAnimation()
    {
        DesnecessauroController.instance.animator.SetTrigger("EndDash");
        // Clearing dashAux sends later obstacle hits back to the death branch.
        DesnecessauroController.instance.dashAux = false;
    }

    private void CancelTwist()
    {
        DesnecessauroController.instance.CancelTwist();
    }

    private void BeginShakeCamera()
    {
        CameraController.instance.animator.SetTrigger("Shake On");
    }

    private void ExitShakeCamera()
    {
        CameraController.instance.animator.SetTrigger("Shake Off");
    }

    /// <summary>
    /// This does exactly what BeginShakeCamera does.
    /// </summary>
    private void BeginCameraMove()
    {
        this.BeginShakeCamera();
    }

    private void ExitCameraMove()
    {
        this.ExitShakeCamera();
    }

    private void LaserOn()
    {
        HUD.instance.HideLaser(3.35f);
    }

    private void PlayAudioLaser()
    {
        SoundManager.instance.PlayVoiceAudio(SoundManager.VoiceClipsType.LASER_SHOT);
    }

    private void ChangeGravity(float gravity)
    {
        DesnecessauroController.instance.ChangeGravity(gravity);
    }

    private void EnablePlayerInput()
    {
        DesnecessauroController.instance.EnablePlayerInput();
    }

    private void IncreaseVelocityBanana()
    {
        DesnecessauroController.instance.IncreaseVelocityBanana();
    }

    private void EndTuna()
    {
        DesnecessauroController.instance.EndTuna();
    }

    public void ShowGiantTuna()
    {
        DesnecessauroController.instance.ShowGiantTuna();
    }

    private void ResetDash()
    {
        DesnecessauroController.instance.dash = false;
    }

    /// <summary>
    /// This is identical to ResetDash.
    /// </summary>
    private void ResetDashInvoke()
    {
        DesnecessauroController.instance.dash = false;
    }

    private void StartDash()
    {
        DesnecessauroController.instance.animator.SetTrigger("Dash");
    }

    private void PlayAfterDashSoundFX()
    {
        SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.DASH_CANSADO);
    }

    public void CheckDashActive()
    {
        // This is an exact float comparison, so dash is cleared only when x is exactly 0.
        if (transform.position.x == 0f)
        {
            DesnecessauroController.instance.dash = false;
        }
    }
}
