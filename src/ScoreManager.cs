/*
 * Counts the score and shows it on the attached TextMesh; other scripts reach it through
 * GetInstance.
 */
using UnityEngine;


public class ScoreManager : MonoBehaviour {

	static ScoreManager instance;

	int _score;
	TextMesh text;

	void Start () {
		text = GetComponent<TextMesh>();

		instance = this;
	}
	
	void Update () {
	
	}

	public static ScoreManager GetInstance() {
		return instance;
	}

	public void AddScore() {
		_score++;
		text.text = _score.ToString();
	}
}
