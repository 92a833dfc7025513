/*
 * Shakes the camera around a rest position. shake() starts a half-second timer, and each Update
 * moves the transform to a random offset while the timer runs, then puts the transform back at the
 * rest position.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public Transform camTransform;

	public float shakeDuration;
	public float shakeAmount = 0.1f;
	public float decreaseFactor = 1f;

	Vector3 originalPos;

	public void shake ( ) {
		shakeDuration = .5f;
	}

	void Awake() {

		if (camTransform == null) {
			camTransform = this.GetComponent(typeof(Transform)) as Transform;
		}

	}

	void OnEnable() {

		float ratio = (float)Screen.width / Screen.height;
		// For 1280x720 the ratio is 1.778, so the size is 720 / 1.778 / 250 = 1.62.
		Camera.main.orthographicSize = 720 / ratio / 250.0f; //1280+ 720p
		originalPos = camTransform.localPosition;


	}

	void Update() {



		if (shakeDuration > 0) {
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

			shakeDuration -= Time.deltaTime * decreaseFactor;
		} else {
			shakeDuration = 0f;
			camTransform.localPosition = originalPos;
		}
	}
}
