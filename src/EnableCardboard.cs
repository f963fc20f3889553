/*
 * Switches the camera's stereo VR mode on and off and animates the toggle button between its first
 * and last sprites. Start applies the initial off state. Each click flips the flag and reapplies
 * it to the camera's Cardboard, StereoController and CardboardHead components. Update moves the
 * button frame toward the matching end at fifteen frames per second.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableCardboard : MonoBehaviour {

	public GameObject CameraGO;

	public Image CardboardButtonImage;
	public Sprite[] CardboardSprites;

	/// <summary>
	/// This is a fractional frame position, and it is truncated to pick the sprite, so with 4
	/// sprites it runs from 0 to 3.
	/// </summary>
	float _spriteIndex = 0f;

	bool _isCardboard;

	void Start () {
		SwitchCardboard();
	}
	
	void Update () {
		if(_isCardboard) {
			if(_spriteIndex < CardboardSprites.Length - 1) {
				_spriteIndex += Time.deltaTime * 15f;
			} else {
				_spriteIndex = CardboardSprites.Length - 1;
			}
		} else {
			if(_spriteIndex > 0) {
				_spriteIndex -= Time.deltaTime * 15f;
			} else {
				_spriteIndex = 0;
			}
		}

		// The fractional index is truncated, so each sprite shows until the next whole step; the
		// clamps keep it inside the array, even after a long frame.
		_spriteIndex = Mathf.Clamp(_spriteIndex, 0, CardboardSprites.Length - 1);
		CardboardButtonImage.sprite = CardboardSprites[(int)_spriteIndex];
	}


	public void CardboardButtonClicked() {
		_isCardboard = !_isCardboard;

		SwitchCardboard();
	}

	void SwitchCardboard() {
		// Each component is toggled only when CameraGO has it, and missing ones are skipped.
		Cardboard cardboard = CameraGO.GetComponent<Cardboard>();
		if(cardboard != null) {
			cardboard.VRModeEnabled = _isCardboard;
			cardboard.enabled		= _isCardboard;
		}

		if(CameraGO.GetComponent<StereoController>() != null) {
			CameraGO.GetComponent<StereoController>().enabled = _isCardboard;
		}
		if(CameraGO.GetComponent<CardboardHead>() != null) {
			CameraGO.GetComponent<CardboardHead>().enabled = _isCardboard;
		}
	}

}
