/*
 * Relays this component's enable and disable calls to two UnityEvents set in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnEnabled : MonoBehaviour {

	public UnityEvent onEnabled;
	public UnityEvent onDisabled;

	private void OnEnable()
	{
		onEnabled.Invoke ();
	}

	private void OnDisable()
	{
		onDisabled.Invoke ();
	}

}
