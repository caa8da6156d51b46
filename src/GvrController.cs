/*
 * Declares two status enums. In each one Error is -1 and is the only negative member, so zero and
 * above are named states.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public enum GvrConnectionState {
  Error = -1,
  Disconnected = 0,
  Scanning = 1,
  Connecting = 2,
  Connected = 3,
};

public enum GvrControllerApiStatus {
  Error = -1,
  Ok = 0,
  Unsupported = 1,
  NotAuthorized = 2,
  Unavailable = 3,
  ApiServiceObsolete = 4,
  ApiClientObsolete = 5,
  ApiMalfunction = 6
}
