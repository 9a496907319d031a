using UnityEngine;

using Spine;

/// <summary>
/// Skeleton animation interface. Allows users to add custom Lateupdate implementations, by adding events to the frame update for local, world and complete space
/// updates. 
/// </summary>
public interface ISkeletonAnimation {
    //Custom overwrite functions

    /// <summary>Occurs when the skeletonrenderer is set to use the local space for the world model</summary>
    event UpdateBonesDelegate UpdateLocal;

    /// <summary>Occurs when the skeletonrenderer is set to use the world space for the world model</summary>
    event UpdateBonesDelegate UpdateWorld;

    /// <summary>Occurs when the skeletonrenderer is set to use the worldspace complete bone solving</summary>
    event UpdateBonesDelegate UpdateComplete;

    /// <summary>
    /// LateUpdate is part of the interface, so callers can run the frame update directly, not only
    /// through Unity.
    /// </summary>
    void LateUpdate ();

    /// <summary>
    /// This is read-only on the interface; each implementer decides what backs it.
    /// </summary>
    Skeleton Skeleton { get; }
}

/// <summary>Creates a c# delegate with a SkeletonRenderer argument.</summary>
public delegate void UpdateBonesDelegate (ISkeletonAnimation skeletonRenderer);
