/*
 * Cycles the renderer's hue without stopping, adding speed to _HueShift each second; with speed 10
 * the hue rises 10 per second.
 */
using UnityEngine;

public class PowerUpInvincibility : MonoBehaviour
{
    public int speed = 10;
    Material material;

    void OnEnable()
    {
        material = GetComponent<Renderer>().material;
    }

    void FixedUpdate()
    {
        float hue = material.GetFloat("_HueShift");
        hue += speed * Time.deltaTime;

        material.SetFloat("_HueShift", hue);
    }
}
