/*
 * Exposes the last awakened alert window through instance and removes its whole GameObject when
 * Destroy is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlertWindow : MonoBehaviour
{
	public static AlertWindow instance;
	public Text alertTitle;
	public Text alertMsg;
	
	private void Awake()
	{
		instance = this;
	}
	
	public void Destroy()
	{
		Object.Destroy(gameObject);
	}
}
