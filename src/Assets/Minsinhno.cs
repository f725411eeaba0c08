using System;
using UnityEngine;

public class Minsinhno : MonoBehaviour
{
	public GameObject No;

	public GameObject PrefabBomGachXi;

	public GameObject PrefabGachroivo;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "gachxi")
		{
			base.StartCoroutine(this.Delay(other.gameObject));
		}
		else if (other.gameObject.tag == "gachroivo")
		{
			UnityEngine.Debug.Log("gachroivo");
			base.StartCoroutine(this.Delaygachroivo(other.gameObject));
		}
		else
		{
			base.StartCoroutine(this.Delaykovagi());
		}
	}

	private System.Collections.IEnumerator Delay(GameObject obj)
	{
		yield return new WaitForSeconds(1f);
		SoundManager.instance.Phagach.Play();
		base.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(obj.gameObject);
		GameObject Nohieuung = UnityEngine.Object.Instantiate(this.No, obj.gameObject.transform.position, Quaternion.identity) as GameObject;
		UnityEngine.Object.Destroy(Nohieuung, 0.5f);
		GameObject BomGach = UnityEngine.Object.Instantiate(this.PrefabBomGachXi, obj.gameObject.transform.position, Quaternion.identity) as GameObject;
		UnityEngine.Object.Destroy(BomGach, 0.5f);
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	private System.Collections.IEnumerator Delaygachroivo(GameObject obj)
	{
		yield return new WaitForSeconds(1f);
		SoundManager.instance.Phagach.Play();
		base.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(obj.gameObject);
		GameObject Nohieuung = UnityEngine.Object.Instantiate(this.No, obj.gameObject.transform.position, Quaternion.identity) as GameObject;
		UnityEngine.Object.Destroy(Nohieuung, 0.5f);
		GameObject BomGach = UnityEngine.Object.Instantiate(this.PrefabGachroivo, obj.gameObject.transform.position, Quaternion.identity) as GameObject;
		UnityEngine.Object.Destroy(BomGach, 0.5f);
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	private System.Collections.IEnumerator Delaykovagi()
	{
		yield return new WaitForSeconds(1f);
		SoundManager.instance.Phagach.Play();
		base.gameObject.SetActive(false);
		GameObject Nohieuung = UnityEngine.Object.Instantiate(this.No, new Vector2(base.transform.position.x, base.transform.position.y - 0.5f), Quaternion.identity) as GameObject;
		UnityEngine.Object.Destroy(Nohieuung, 0.5f);
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}
}
