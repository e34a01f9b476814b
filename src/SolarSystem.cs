/*
 * Shows one planet at a time. On enable, all planets are hidden and the whole system is shown.
 * ShowPlanet swaps in another planet by triggering ScaleDown on the current one, waiting, then
 * showing the new one and triggering ScaleUp.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SolarSystem : MonoBehaviour {
	
	private GameObject activePlanet;
	public  Button buttonSolarSystem;

	public GameObject[] planets;
	public GameObject solarSystem;
	public GameObject sun;
	public GameObject directionalLight;

	 void OnEnable () {
		foreach (GameObject planet in planets) {
			planet.SetActive (false);
		}
		ShowSolarSystem ();
	}

	public void ShowPlanet(GameObject planet)
	{
		// A request for the planet already shown is ignored.
		if (activePlanet != planet) {
			StartCoroutine (ShowPlanetCoroutine (planet));
		}
	}

	IEnumerator ShowPlanetCoroutine(GameObject planet)
	{
		// The back button shows for everything except the whole system.
		buttonSolarSystem.gameObject.SetActive (planet != solarSystem);
		if (activePlanet != null) {
			activePlanet.GetComponent<Animator> ().SetTrigger ("ScaleDown");
			yield return new WaitForSeconds (1.1f);
		}

		foreach (GameObject go in planets) {
			go.SetActive (go == planet);
		}
		activePlanet = planet;
		activePlanet.GetComponent<Animator> ().SetTrigger ("ScaleUp");
		// The scene light stays off for the whole system and the sun, and is on for other planets.
		directionalLight.SetActive (planet != solarSystem && planet != sun);
	}

	public void ShowSolarSystem()
	{
		StartCoroutine(ShowPlanetCoroutine(solarSystem));
	}
}
