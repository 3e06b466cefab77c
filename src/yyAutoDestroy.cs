/*
 * Destroys its GameObject a set delay after Start, or after AutoDestroyOnLater is called when
 * autoStart is off.
 */
using UnityEngine;

public class yyAutoDestroy : MonoBehaviour {

	public bool autoStart = true;
	public float delay = 1f;

	void Start() {
		if (true == this.autoStart) {
			this.AutoDestroyOnLater(this.delay);
		}
	}

	public void AutoDestroyOnLater(float timeDelay) {
		Invoke ("PerformDestroy", timeDelay);
	}

	private void PerformDestroy() {
		NGUITools.Destroy (this.gameObject);
	}

}
