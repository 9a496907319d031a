using UnityEngine;

/// <summary>The different settings of automatic sound ducking which can be used in various events</summary>
public enum SoundDuckingSetting {
    /// <summary>Ducks no active sound</summary>
    DoNotDuck,
    /// <summary>Only ducks sound effects</summary>
    OnlyDuckSFX,
    /// <summary>Only ducks music</summary>
    OnlyDuckMusic,
    /// <summary>Ducks music and audio</summary>
    DuckAll
}
