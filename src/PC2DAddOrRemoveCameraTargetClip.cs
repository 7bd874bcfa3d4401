/*
 * Timeline clip asset that, for each graph, builds a behaviour from its template, passes on the
 * clip reference and resolves the exposed target transform through the graph.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class PC2DAddOrRemoveCameraTargetClip : PlayableAsset, ITimelineClipAsset {

    public ExposedReference<Transform> cameraTarget;
    public PC2DAddOrRemoveCameraTargetBehaviour template = new PC2DAddOrRemoveCameraTargetBehaviour();

    public TimelineClip ClipReference { get; set; }
    
    /// <summary>
    /// No blending, looping or other clip capabilities are offered.
    /// </summary>
    public ClipCaps clipCaps => ClipCaps.None;
    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) {
        var playable = ScriptPlayable<PC2DAddOrRemoveCameraTargetBehaviour>.Create(graph, template);
        var clone = playable.GetBehaviour();
        // Set on the graph's copy of the behaviour, leaving the serialized template untouched.
        clone.ClipReference = ClipReference;
        clone.cameraTarget = cameraTarget.Resolve(graph.GetResolver());

        return playable;
    }
}
