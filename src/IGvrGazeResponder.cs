/*
 * Declares three callbacks, one each for gaze entering, leaving and triggering.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface IGvrGazeResponder
{
   void OnGazeEnter();
   void OnGazeExit();
   void OnGazeTrigger();
}
