/*
 * Starts a camera shake with an explosion sound, then stops the shake and destroys this object.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    void ShakeCamera()
    {
        CameraController.instance.animator.SetTrigger("Shake Explosion");
        SoundManager.instance.PlaySoundFX(SoundManager.FXClipsType.EXPLOSION);
    }
    void StopShakeCamera()
    {
        CameraController.instance.animator.SetTrigger("Shake Off");
        Destroy(gameObject);
    }
}
