/*
 * On the macOS player, a per-frame coroutine resets the resolution to the monitor's current one
 * whenever full screen is entered, until disabled.
 */
using System.Collections;
using UnityEngine;

public class FixFullScreenResolution : MonoBehaviour {
	private void OnEnable () {
		if ( Application.platform == RuntimePlatform.OSXPlayer ) {
			StartCoroutine( FixResolution() );
		}
	}

	private IEnumerator FixResolution () {
		// Starting false makes a launch already in full screen resize on the first frame.
		var previousFullScreen = false;
		while ( this.enabled ) {
			if ( Screen.fullScreen != previousFullScreen ) {
				if ( Screen.fullScreen ) {
					var resolution = Screen.currentResolution;
					Screen.SetResolution( resolution.width, resolution.height, true );
				}
				previousFullScreen = Screen.fullScreen;
			}
			yield return new WaitForEndOfFrame();
		}
	}
}
