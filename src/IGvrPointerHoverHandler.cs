using UnityEngine.EventSystems;

/// <summary>
/// Extends IEventSystemHandler so the EventSystem's event execution can dispatch hover to targets.
/// </summary>
public interface IGvrPointerHoverHandler : IEventSystemHandler {
  /// Method to be called when a pointer goes directly over the handler.
  void OnGvrPointerHover(PointerEventData eventData);
}
