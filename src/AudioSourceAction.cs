using UnityEngine;

/// <summary>Enum of AudioSource commands</summary>
public enum AudioSourceAction {
    /// <summary>
    /// As the first member, None is the zero default of unset fields.
    /// </summary>
    None,
    /// <summary>Plays audiosource</summary>
    Play,
    /// <summary>Loop audiosource</summary>
    PlayLoop,
    PlayCapped,
    /// <summary>Stop audiosource</summary>
    Stop
}
