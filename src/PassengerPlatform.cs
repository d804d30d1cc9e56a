/*
 * A Piece subclass holding five scene object references set in the Inspector.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using DG.Tweening;

public class PassengerPlatform : Piece {
	public GameObject one;
	public GameObject two;
	public GameObject three;
	public GameObject four;
	public GameObject opposite;
}
