/*
 * A Piece subclass with no members of its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using DG.Tweening;

public class HomePlatform : Piece { }
