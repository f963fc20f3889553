/*
 * Loads the scene numbered LevelToLoad on the first touch or mouse press.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScreen : MonoBehaviour {

	public int LevelToLoad = 1;

	void Start () {
	
	}
	
	void Update () {
		if(Input.touchCount > 0 || Input.GetMouseButtonDown(0)) {
			SceneManager.LoadScene(LevelToLoad);
		}
	}
}
