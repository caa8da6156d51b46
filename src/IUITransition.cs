/*
 * Declares a transition that moves a transform in or out and reports completion or interruption
 * through one of the two callbacks.
 */
using System;
using UnityEngine;

public interface IUITransition {
    void TransitionIn(Transform toTransition,
                      Action completeCallback,
                      Action interruptCallback);
    void TransitionOut(Transform toTransition,
                       Action completeCallback,
                       Action interruptCallback);
}
