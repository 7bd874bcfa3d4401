/*
 * Timeline behaviour holding a camera target and an add-or-remove action; on graph start it
 * relabels its linked clip to match.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class PC2DAddOrRemoveCameraTargetBehaviour : PlayableBehaviour {
    public Transform cameraTarget;
    public PC2DAddOrRemoveCameraTarget action;

    public TimelineClip ClipReference { get; set; }
    public float ClipStartTime => (float)ClipReference.start;
    /// <summary>
    /// ClipReference must be assigned before the graph starts, or this throws.
    /// </summary>
    public override void OnGraphStart(Playable playable) {
        ClipReference.displayName = (action == PC2DAddOrRemoveCameraTarget.Add) ? "Add Camera Target" : "Remove Camera Target";
        base.OnGraphStart(playable);
    }
}
