using UnityEngine;

/// <summary> Selection of Unity events which could trigger an spAudioSourceComponentAction.</summary>
public enum AudioSourceStandardEvent {
    /// <summary>Runs trigger on MonoBehavior.Start() - the first frame the AudioSourceComponent is Enabled</summary>
    OnStart,
    /// <summary>Runs trigger on MonoBehavior.OnBecameVisible()</summary>
    OnVisible,
    /// <summary>Runs trigger on MonoBehavior.OnBecameInvisible()</summary>
    OnInvisible,
    /// <summary>Runs trigger on MonoBehavior.OnCollisionEnter()</summary>
    OnCollisionEnter,
    /// <summary>Runs trigger on MonoBehavior.OnCollisionExit()</summary>
    OnCollisionExit,
    /// <summary>Runs trigger on MonoBehavior.OnTriggerEnter()</summary>
    OnTriggerEnter,
    /// <summary>Runs trigger on MonoBehavior.OnTriggerExit()</summary>
    OnTriggerExit,
    /// <summary>Runs trigger on MonoBehavior.OnMouseEnter()</summary>
    OnMouseEnter,
    /// <summary>Runs trigger on MonoBehavior.OnMouseDown()</summary>
    OnMouseClick,
    /// <summary>Runs trigger on MonoBehavior.OnEnable()</summary>
    OnEnable,
    /// <summary>Runs trigger on MonoBehavior.OnDisable()</summary>
    OnDisable,
    /// <summary>Runs trigger on MonoBehavior.OnCollisionEnter2D()</summary>
    OnCollisionEnter2D,
    /// <summary>Runs trigger on MonoBehavior.OnCollisionExit2D()</summary>
    OnCollisionExit2D,
    /// <summary>Runs trigger on MonoBehavior.OnTriggerEnter2D()</summary>
    OnTriggerEnter2D,
    /// <summary>Runs trigger on MonoBehavior.OnTriggerExit2D()</summary>
    OnTriggerExit2D,
    /// <summary>Runs trigger on MonoBehavior.OnParticleCollision()</summary>
    OnParticleCollision,
}
