using System;

/// <summary>Enum which denotes the way sound file lookup is made.</summary>
public enum ClipType {
    /// <summary>Sound file is an AudioClip</summary>
    AudioClip,
    /// <summary>Sound file is lookup from SoundManager</summary>
    ClipFromSoundManager,
    /// <summary>Sound file is lookup from Group</summary>
    ClipFromGroup
}
