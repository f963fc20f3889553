/*
 * Rotates this object from the device gyroscope or, in manual mode, from drag input, and can blend
 * toward a fixed rotation set by HardSetRotation. In manual mode, _manualGyro chases the yaw and
 * pitch held in _manualEuler. SetGyroInput starts a one-second fade back to the gyro, and
 * SetManualInput seeds the manual angles from the current view. Update applies _initRotation to a
 * blend of the hard-set and live rotations weighted by _pctFolow.
 */
using UnityEngine;

public class GyroCam : MonoBehaviour {

    public static GyroCam Instance;
    private Quaternion startRot = Quaternion.Euler(0, 180, 0);

    /// <summary>
    /// This sets the weight of the live rotation against _hardSetQuat: at 1 it follows input fully,
    /// and at 0 it holds the hard-set rotation.
    /// </summary>
    private float _pctFolow = 1;

    private bool _followGyro = true;

    private Quaternion _hardSetQuat = Quaternion.identity;

    private Vector3 _manualEuler = Vector3.zero;

    public bool ManualInput;

    private Quaternion _initRotation = Quaternion.Euler(0.0f, 180, 0);
    private Quaternion _manualGyro = Quaternion.identity;

    public GameObject GyroButtonGO;

    private float _stopManualTimer = 0.0f;
    Vector2 _prevInput;

    public bool FollowGyro {
        set {
            _followGyro = value;
        }
        get { return _followGyro; }
    }

    /// <summary>
    /// Remaps the gyro attitude by negating z and w and pre-rotating 90 degrees about x.
    /// </summary>
    static Quaternion ConvertRotation(Quaternion q) {
        return Quaternion.Euler(90, 0, 0) * new Quaternion(q.x, q.y, -q.z, -q.w);
    }

    void Awake() {
        Instance = this;
        Input.gyro.enabled = true;

        // Without a gyroscope, the toggle button is hidden and manual mode stays on, because the
        // fade back to the gyro only finishes when a gyroscope exists.
        if (!SystemInfo.supportsGyroscope) {
            GyroButtonGO.SetActive(false);
            ManualInput = true;
        }
    }

    public void HardSetRotation(Quaternion rot) {
        _hardSetQuat = rot;
        FollowGyro = false;
    }

    public void SetGyroInput() {
        if (ManualInput) {
            _stopManualTimer = 1.0f;
        }
    }

    public void SetManualInput() {

        if (ManualInput) return;

        _stopManualTimer = 0f;
        ManualInput = true;


        Vector3 startEuler = transform.rotation.eulerAngles;
        // Adds 180 degrees of yaw to offset the 180 degree _initRotation applied in Update, and
        // drops the roll.
        startEuler = new Vector3(startEuler.x, startEuler.y + 180, startEuler.z);
        _manualGyro = Quaternion.Euler(startEuler);
        startEuler.z = 0;
        _manualEuler = startEuler;



        // Euler pitch comes back in the 0 to 360 range, so 350 becomes -10 before being clamped to
        // -90 to 90.
        if (_manualEuler.x > 90) {
            _manualEuler.x -= 360;
        }
        _manualEuler.x = Mathf.Clamp(_manualEuler.x, -90, 90);

    }

    public void Update() {

        //drag
        if (Input.GetMouseButtonDown(0)) {
            _prevInput = Input.mousePosition;
        } else if (Input.GetMouseButton(0)) {

            Vector2 curInput = Input.mousePosition;
            Vector2 delta = curInput - _prevInput;

            if (ManualInput) {
                // _prevInput is set only on press, so delta is the offset from the press point and
                // a held drag keeps turning: 100 pixels right at 0.02 s per frame adds 0.4 degrees
                // of yaw each frame.
                _manualEuler.y += (delta.x * Time.deltaTime) * 0.2f;

                _manualEuler.x -= (delta.y * Time.deltaTime) * 0.2f;
                _manualEuler.x = Mathf.Clamp(_manualEuler.x, -90, 90);
            }
        }

        //manual euler to rotation
        Quaternion lookPos;
        if (ManualInput) {
            _manualGyro = Quaternion.Lerp(_manualGyro, Quaternion.Euler(_manualEuler), Time.deltaTime * 3);
            lookPos = _manualGyro;

            //stopping manual input. blend towards gyro
            if (_stopManualTimer > 0) {
                _stopManualTimer -= Time.deltaTime;

                if (SystemInfo.supportsGyroscope) {
                    // The timer counts down from 1, so the blend moves from the manual view at 1
                    // to the gyro at 0.
                    if (_stopManualTimer <= 1) {
                        lookPos = Quaternion.Lerp(ConvertRotation(Input.gyro.attitude), lookPos, _stopManualTimer);
                    }

                    if (_stopManualTimer <= 0) {
                        //stop manual input.
                        ManualInput = false;
                    }
                }
            }
        }
        else {
            lookPos = ConvertRotation(Input.gyro.attitude);
        }

        // _pctFolow closes a fraction of the gap to its target each frame and snaps to it once
        // within 0.001.
        if (FollowGyro && _pctFolow < 1) {
            _pctFolow = Mathf.Lerp(_pctFolow, 1, Time.deltaTime * 6);
            if (Mathf.Abs(_pctFolow - 1) <= 0.001f) _pctFolow = 1;
        } else if (!FollowGyro && _pctFolow > 0) {
            _pctFolow = Mathf.Lerp(_pctFolow, 0, Time.deltaTime * 6);
            if (Mathf.Abs(_pctFolow) <= 0.001f) _pctFolow = 0;
        }

        _pctFolow = Mathf.Clamp01(_pctFolow);

        transform.rotation = _initRotation * Quaternion.Lerp(_hardSetQuat, lookPos, _pctFolow);
    }
}
