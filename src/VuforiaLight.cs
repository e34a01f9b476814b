using UnityEngine;
using Vuforia;

public class VuforiaLight : MonoBehaviour {
	public Light lt;
	public bool debug;


	IlluminationManager illumination;

	float? intensity;             // intensity value in Lux [ 0 - ~25,000 ]
	float? temperature;           // temperature value in Kelvin [ ~2,200 - ~7,500 ]

	void Start () {

		print ("Setting up Illumination Manager...");
		StateManager stateManager = TrackerManager.Instance.GetStateManager();
		illumination = stateManager.GetIlluminationManager();

	}
	
	// Update is called once per frame
	void Update () {

		if ( illumination == null ) {
			return;
		}

		if ( lt == null ) {
			return;
		}

		// Reads the intensity of the light reaching the device
		if ( !illumination.AmbientIntensity.HasValue ) {
			return;
		}

		intensity = illumination.AmbientIntensity.Value;
		if (intensity.HasValue) {
			// Lux is scaled down by 5000: 5000 lux gives intensity 1, and 25000 lux gives 5.
			lt.intensity = intensity.Value/ 5000f;	
		}
		// Reads the color temperature of the light reaching the device
		if ( illumination.AmbientColorTemperature.HasValue ) {
			// Keeps the last known temperature when a frame lacks one.
			temperature = illumination.AmbientColorTemperature.Value;
		}

		if (debug) {
			Debug.Log ("light intensity: " + intensity.ToString () + " , temperature: " + temperature.ToString ());
		}
		if (temperature.HasValue) {
			// This has an effect only when the project uses light colour temperature.
			lt.colorTemperature = temperature.Value;
		}

	}
}
