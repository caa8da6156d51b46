using UnityEngine;
namespace Gvr.Internal {
  /// Interface used to provide controller input from different SDKs.
  internal interface IControllerProvider {
    void OnPause();
    void OnResume();
    /// <summary>
    /// Fills the state object the caller passes in instead of returning a new one.
    /// </summary>
    void ReadState(ControllerState outState);
  }
}
