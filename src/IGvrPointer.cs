/*
 * Declares what an input module drives on a pointer: enable and disable notices; enter, hover and
 * exit with the hit point and ray; click down and up; and queries for reach, transform and radii.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface IGvrPointer
{
   bool ShouldUseExitRadiusForRaycast { get; set; }
   void OnInputModuleEnabled();
   void OnInputModuleDisabled();
   void OnPointerEnter(GameObject targetObject, Vector3 intersectionPosition, Ray intersectionRay,
                       bool isInteractive);
   void OnPointerHover(GameObject targetObject, Vector3 intersectionPosition, Ray intersectionRay,
                       bool isInteractive);
   void OnPointerExit(GameObject targetObject);
   void OnPointerClickDown();
   void OnPointerClickUp();
   float GetMaxPointerDistance();
   Transform GetPointerTransform();
   /// <summary>
   /// Hands back both radii through out parameters.
   /// </summary>
   void GetPointerRadius(out float enterRadius, out float exitRadius);
}
