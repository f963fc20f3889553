// Stands in for the Cardboard SDK: the three camera components that EnableCardboard switches.
using UnityEngine;

public class Cardboard : MonoBehaviour {
	public bool VRModeEnabled;
}

public class StereoController : MonoBehaviour { }

public class CardboardHead : MonoBehaviour { }
