/*
 * Gives the screen's safe area by passing Screen.safeArea straight through.
 */
using UnityEngine;

public static class SafeArea {
    public static Rect safeArea { get { return Screen.safeArea; } }
}
