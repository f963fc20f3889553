/*
 * Shows the elapsed play time as mm:ss on the attached TextMesh.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour {

	float _timer = 0f;
	TextMesh _textMesh;

	void Start () {

		_textMesh = GetComponent<TextMesh>();
	}
	
	void Update () {
		_timer += Time.deltaTime;

		// Both parts use the rounded total, so 89.6 s rounds to 90 and shows as 01:30.
		int secondsInt = Mathf.RoundToInt(_timer) % 60;
		int minuteInt = Mathf.RoundToInt(_timer) / 60;

		_textMesh.text = minuteInt.ToString("00") + ":" + secondsInt.ToString("00");
	}
}
