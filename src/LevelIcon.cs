/*
 * Marks an icon with a number, which is held in index.
 */
using UnityEngine;

public class LevelIcon : MonoBehaviour {
    public int index;
}
