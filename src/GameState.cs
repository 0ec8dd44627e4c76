/*
 * Serializable enum of game progress states, NoSave being zero.
 */
using System;

/// <summary>
/// Reordering members shifts their stored integer values.
/// </summary>
[Serializable]
public enum GameState
{
    NoSave,
    Death,
    PuzzleRoom1,
    PuzzleRoom2,
    CursedRoom,
    Victory
}
