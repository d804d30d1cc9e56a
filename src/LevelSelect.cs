/*
 * Loads the scene named "Level" plus the number, so index 2 loads "Level2".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelect : MonoBehaviour {
    public void PlayLevel(int index) {
        SceneManager.LoadScene("Level" + index);
    }
}
