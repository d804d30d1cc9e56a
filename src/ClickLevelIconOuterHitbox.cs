/*
 * On mobile only, this handles presses that land on colliders around level icons rather than on
 * the icons themselves. It picks the nearest interactable icon, plays its button's pressed and
 * normal animations, and on click asks the sibling LevelSelect to play that icon's level. Presses
 * are tracked per pointer id, so each release resets its own button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(LevelSelect))]
public class ClickLevelIconOuterHitbox : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler {
	private System.Collections.Generic.Dictionary<int, Button> held = null;
	private LevelSelect levelSelect = null;

	private void Awake () {
		// Off mobile, OnEnable never runs, so held and levelSelect stay null.
		if ( !Application.isMobilePlatform ) {
			enabled = false;
		}
	}

	private void OnEnable () {
		// A new dictionary on each enable drops presses left over from before a disable.
		this.held = new System.Collections.Generic.Dictionary<int, Button>();
		this.levelSelect = GetComponent<LevelSelect>();
	}

	public void OnPointerDown ( PointerEventData eventData ) {
		LevelIcon levelIcon = GetLevelIconUnderPointer( eventData );
		if ( levelIcon ) {
			Button button = levelIcon.GetComponent<Button>();
			if ( button ) {
				button.animator.SetTrigger( button.animationTriggers.pressedTrigger );
				this.held[eventData.pointerId] = button;
			}
		}
	}

	public void OnPointerUp ( PointerEventData eventData ) {
		// Releases with no recorded press, such as those that began away from any icon, are
		// ignored.
		if ( this.held.ContainsKey( eventData.pointerId ) ) {
			Button button = this.held[eventData.pointerId];
			button.animator.SetTrigger( button.animationTriggers.normalTrigger );
			this.held.Remove( eventData.pointerId );
		}
	}

	public void OnPointerClick ( PointerEventData eventData ) {
		LevelIcon levelIcon = GetLevelIconUnderPointer( eventData );
		if ( levelIcon ) {
			this.levelSelect.PlayLevel( levelIcon.index );
		}
	}

	/// <summary>
	/// Returns the nearest interactable icon at the pointer, or null. Dividing by x scale favours
	/// bigger icons: raw 10 at scale 2 gives 5 and beats raw 8 at scale 1.
	/// </summary>
	private LevelIcon GetLevelIconUnderPointer ( PointerEventData eventData ) {
		float distance = float.PositiveInfinity;
		LevelIcon candidate = null;
		foreach ( Collider2D collider in Physics2D.OverlapPointAll( eventData.position, 2048 ) ) {
			LevelIcon levelIcon = collider.GetComponentInParent<LevelIcon>();
			if ( levelIcon ) {
				Button button = levelIcon.GetComponent<Button>();
				// Icons without a Button still count as candidates.
				if ( button && !button.interactable ) {
					continue;
				}
				float d = Vector2.Distance( eventData.position, levelIcon.transform.position ) / levelIcon.transform.localScale.x;
				if ( d < distance ) {
					distance = d;
					candidate = levelIcon;
				}
			}
		}
		return candidate;
	}
}
