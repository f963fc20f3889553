using UnityEngine;

/// Interface that has to be implemented to receive pointer events from CardboardGaze.
/// Gaze events are raised only when a CardboardGaze pointer isTriggered == true.
/// CardboardGaze pointer isTriggered == true when its enabled, not paused and
/// one of the events below occur: <br />
/// 1. When CardboardGaze.Trigger() is called. <br />
/// 2. The recticle is gazing at an object for an extended time period. <br />
public interface ICardboardPointer {
  /// Called to indicate that the pointer is enabled and it is now pointing
  /// against an object.
  void OnGazeEnabled();

  /// Called to indicate that the pointer has disabled.
  void OnGazeDisabled();

  /// Called when the pointer is PENDING trigger (has not been triggered yet).
  /// This happens as a result of the user performing one of the following
  /// three actions: <br />
  /// 1. Pressing down the trigger button from the controller. <br />
  /// 2. Tilting the phone if user has Cardboard Trigger API. <br />
  /// 3. Look at an interactable object for an extended period of time,
  /// if reticle mode is active. <br />
  /// CardboardGaze.Trigger() method is then called to confirm that the
  /// pointer is triggered.
  /// <param name="camera">The camera looking at the object.</param>
  /// <param name="targetObject">The object that is being gazed at.</param>
  /// <param name="intersectionPosition">The point in which the ray hits the
  /// target object.</param>
  void OnGazeStart(Camera camera, GameObject targetObject,
                   Vector3 intersectionPosition);

  /// Called every frame the pointer is pointing against an object; this
  /// method is not called when the pointer is in an invalid state (i.e. the
  /// pointer stopped pointing against an object this frame, but was pointing
  /// against an object in the previous frame).
  /// <param name="camera">The camera looking at the object.</param>
  /// <param name="targetObject">The object that is being gazed at.</param>
  /// <param name="intersectionPosition">The point in which the ray hits the
  /// target object.</param>
  void OnGazeStay(Camera camera, GameObject targetObject,
                  Vector3 intersectionPosition);

  /// Called when the pointer is no longer looking at the object. This can
  /// happen as the result of one of the following actions: <br />
  /// 1. Releasing the trigger button from the controller. <br />
  /// 2. The user untilting the phone if user has Cardboard Trigger API. <br />
  /// 3. The user looking away from a an interactable object.
  /// <param name="camera">The camera looking at the object.</param>
  /// <param name="targetObject">The object that is being gazed at.</param>
  void OnGazeExit(Camera camera, GameObject targetObject);

  /// Called when the pointer is triggered.
  void OnGazeTriggerStart(Camera camera);

  /// Called when the user is no longer triggering the event. The pointer
  /// only invokes this method if it has been triggered (even if it is no
  /// longer looking at the object or no longer enabled).
  void OnGazeTriggerEnd(Camera camera);
}
