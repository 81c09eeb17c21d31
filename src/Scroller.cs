using UnityEngine;

[RequireComponent (typeof(Transform))]
public class Scroller : MonoBehaviour
{
	public enum Directions
	{
		Vertical = 0,
		Horizontal = 1,
	}
	
	
	public float MinScroll;
	public float MaxScroll = 100f;
	public float BounceAmount = 5f;
	public Directions Direction;
	public float Friction = 100f;
	public float MinVelocityRecalcMovementAmount = 1f;
	public float VelocitySpeed = 1f;
	public Collider2D Target;
	public float SelectedZoom = 2f;
	public float OtherZoom = 1.2f;
	public Transform[] Items;

	private Vector3 LastMousePos = Vector3.zero;
	private Vector3 LastMouseVelocityPos;
	private float LastMouseVelocityTime;
	private float LastMouseVelocity;
	private float BounceStartTime;
	private float BounceStart;
	private bool TrackMouse;
	private float LastKeyTime;
	private bool LastKeyRight;
	private Vector3 MouseLocationAtDown;
	private float TimeAtMouseDown;

	/// <summary>
	/// The scroll position is the local position on the chosen axis. Moving toward later items
	/// makes it more negative.
	/// </summary>
	private float Offset {
		get {
			if (Direction == Directions.Vertical) {
				return transform.localPosition.y;
			}
			else {
				return transform.localPosition.x;
			}
		}
		set {
			Vector3 pos = transform.localPosition;
			if (Direction == Directions.Vertical) {
				pos.y = value;
			}
			else {
				pos.x = value;
			}
			transform.localPosition = pos;
		}
	}

	/// <summary>
	/// Drags and flings may overshoot the limits by BounceAmount before springing back.
	/// </summary>
	private float BouncedMax {
		get {
			return MaxScroll + BounceAmount;
		}
	}

	private float BouncedMin {
		get {
			return MinScroll - BounceAmount;
		}
	}

	public int SelectedIndex
	{
		get {
			return OffsetToIndex (Offset);
		}
		set {
			Offset = IndexToOffset (value);
			if (Offset < MinScroll) {
				Offset = MinScroll;
			}
			else if (Offset > MaxScroll) {
				Offset = MaxScroll;
			}
		}
	}

	/// <summary>
	/// Needs at least two items. With MinScroll -100, MaxScroll 0 and five items, itemSize is 25,
	/// and an offset of -60 rounds to index 2.
	/// </summary>
	private int OffsetToIndex (float offset)
	{
		// Actual scroll area without bouncing
		float scrollArea = Mathf.Abs (MaxScroll - MinScroll);
		// Compute the size of each item as a ratio of the scroll area
		float itemSize = scrollArea / (Items.Length - 1);
		// Identify the index
		int index = Mathf.RoundToInt (-offset / itemSize);
		// Clip (shouldn't be necessary)
		if (index < 0) {
			index = 0;
		}
		else if (index >= Items.Length) {
			index = Items.Length - 1;
		}
		return index;
	}

	/// <summary>
	/// Rounded to whole units: itemSize 33.3 and index 1 give -33.
	/// </summary>
	private int IndexToOffset (int index)
	{
		// Actual scroll area without bouncing
		float scrollArea = Mathf.Abs (MaxScroll - MinScroll);
		// Compute the size of each item as a ratio of the scroll area
		float itemSize = scrollArea / (Items.Length - 1);
		// Get the offset
		return -Mathf.RoundToInt (itemSize * index);
	}

	void Update ()
	{
		float startOffset = Offset;
		DoUpdate ();
		// Notifies the menu only when the nearest item changes, not on every small scroll.
		if (Offset != startOffset) {
			// Value changed
			if (OffsetToIndex (startOffset) != OffsetToIndex (Offset)) {
				// Selection changed
				MainMenu.Instance.SelectionChanged ();
			}
		}
	}
	
	void OnEnable ()
	{
		// Sets the scales instantly on enable; DoUpdate animates them afterwards.
		if (Items != null && Items.Length > 1) {
			int index = SelectedIndex;
			for (int i = 0; i < Items.Length; i++) {
				Transform item = Items [i];
				Vector3 zoom;
				if (i == index) {
					zoom = new Vector3 (SelectedZoom, SelectedZoom, 1f);
				}
				else {
					zoom = new Vector3 (OtherZoom, OtherZoom, 1f);
				}
				item.localScale = zoom;
			}
		}
	}
	
	void DoUpdate ()
	{
		if (Items.Length > 1) {
			float yDir = Input.GetAxisRaw ("Vertical");
			float xDir = Input.GetAxisRaw ("Horizontal");
			if (yDir > 0 || xDir > 0) {
				// Holding a key repeats a step every 0.5 s, while reversing direction steps at
				// once.
				if (!LastKeyRight || LastKeyTime + 0.5f < Time.realtimeSinceStartup) {
					// Actual scroll area without bouncing
					float scrollArea = Mathf.Abs (MaxScroll - MinScroll);
					// Compute the size of each item as a ratio of the scroll area
					float itemSize = scrollArea / (Items.Length - 1);
					// Identify the index
					int index = Mathf.RoundToInt (-Offset / itemSize);
					index++;
					if (index < 0) {
						index = 0;
					}
					else if (index >= Items.Length) {
						index = Items.Length - 1;
					}
					Offset = -index * itemSize;
					LastKeyTime = Time.realtimeSinceStartup;
					LastKeyRight = true;
				}
			}
			else if (yDir < 0 || xDir < 0) {
				if (LastKeyRight || LastKeyTime + 0.5f < Time.realtimeSinceStartup) {
					// Actual scroll area without bouncing
					float scrollArea = Mathf.Abs (MaxScroll - MinScroll);
					// Compute the size of each item as a ratio of the scroll area
					float itemSize = scrollArea / (Items.Length - 1);
					// Identify the index
					int index = Mathf.RoundToInt (-Offset / itemSize);
					index--;
					if (index < 0) {
						index = 0;
					}
					else if (index >= Items.Length) {
						index = Items.Length - 1;
					}
					Offset = -index * itemSize;
					LastKeyTime = Time.realtimeSinceStartup;
					LastKeyRight = false;
				}
			}
			else {
				// With no key held, the next press steps immediately.
				LastKeyTime = 0f;
			}
		}
		
		Vector3 mousePos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		
		if (Shared.InputEnabled && Input.GetMouseButtonDown (0)) {
			if (Target != null) {
				// Restrict raycast hits to those that hit the thing we're supposed to be hitting
				Bounds bounds = Target.bounds;
				// A press outside Target ends this frame's update early, so nothing below runs
				// this frame.
				if (!bounds.Contains (new Vector3 (mousePos.x, mousePos.y, Target.bounds.center.z))) {
					return;
				}
			}
			TrackMouse = true;
			LastMousePos = mousePos;
			
			LastMouseVelocityPos = LastMousePos;
			LastMouseVelocityTime = Time.time;
			// Zero marks that no spring-back is running.
			BounceStartTime = 0;
			MouseLocationAtDown = Input.mousePosition;
			TimeAtMouseDown = Time.time;
		}

		if (!Shared.InputEnabled || !Input.GetMouseButton (0)) {
			// Don't track mouse movement
			
			float newOffset = Offset;
			
			if (Shared.InputEnabled && Input.GetMouseButtonUp (0)) {
				// If it's been a while since we last calculated the mouse
				// movement excluding then don't bother using it
				float secondsSince = Time.time - LastMouseVelocityTime;
				// A release more than 0.3 s after the last velocity sample counts as a stop, not a
				// flick.
				if (secondsSince > 0.3f) {
					LastMouseVelocity = 0f;
				}
				if (TrackMouse) {
					TrackMouse = false;
					Vector3 pos2 = Camera.main.ScreenToWorldPoint (Input.mousePosition);
					Vector3 pos1 = Camera.main.ScreenToWorldPoint (MouseLocationAtDown);
					Vector3 delta = pos2 - pos1;
					secondsSince = Time.time - TimeAtMouseDown;
					// Moving under 2 world units in under 1 second counts as a tap: the strip
					// jumps to the tapped item instead of flinging.
					if (delta.magnitude < 2f && secondsSince < 1f) {
						// Didn't slip, so assume it's a tap
						LastMouseVelocity = 0f;
						
						// Move by to that point without changing the velocity
						if (Direction == Directions.Horizontal) {
							// Negated so that the tapped point ends up at the strip's origin.
							newOffset = -transform.InverseTransformPoint (pos2).x;
						}
						else {
							newOffset = -transform.InverseTransformPoint (pos2).y;
						}
						
						// Actual scroll area without bouncing
						float scrollArea = Mathf.Abs (MaxScroll - MinScroll);
						// Compute the size of each item as a ratio of the scroll area
						float itemSize = scrollArea / (Items.Length - 1);
						// Identify the index
						int index = Mathf.RoundToInt (-newOffset / itemSize);
						if (index < 0) {
							index = 0;
						}
						else if (index >= Items.Length) {
							index = Items.Length - 1;
						}
						newOffset = -index * itemSize;
					}
				}
			}
			
			// In a fling, velocity moves the strip, clamped to the overshoot limits. A Friction of
			// 100 stops a velocity of 50 after 0.5 s without reversing it.
			if (LastMouseVelocity != 0f) {
				newOffset += LastMouseVelocity * Time.deltaTime;
				if (newOffset < BouncedMin) {
					newOffset = BouncedMin;
					LastMouseVelocity = 0f;
				}
				else if (newOffset > BouncedMax) {
					newOffset = BouncedMax;
					LastMouseVelocity = 0f;
				}
				
				if (LastMouseVelocity < 0f) {
					LastMouseVelocity += Time.deltaTime * Friction;
					if (LastMouseVelocity > 0f) {
						LastMouseVelocity = 0f;
					}
				}
				else if (LastMouseVelocity > 0f) {
					LastMouseVelocity -= Time.deltaTime * Friction;
					if (LastMouseVelocity < 0f) {
						LastMouseVelocity = 0f;
					}
				}
			}
			
			// Springs back to the limit over 0.3 s, starting from where the overshoot began.
			if (newOffset < MinScroll) {
				// Too low so bounce it back in
				if (BounceStartTime == 0) {
					// Bounce just started
					BounceStartTime = Time.time;
					BounceStart = newOffset;
				}
				// Bounce amount elapsed is 0 to 1 between MinScroll and the farthest bounce point
				// Divide by max bounce time
				float maxBounceTime = 0.3f;
				float bounceAmount = (Time.time - BounceStartTime) / maxBounceTime;
				// Clip
				if (bounceAmount > 1f) {
					bounceAmount = 1f;
				}
				// Interpolate the existing position to MinScroll
				// bounceAmount of 0 means it should be at BounceStart
				// bounceAmount of 1 means it should be at MinScroll
				newOffset = Mathf.Lerp (BounceStart, MinScroll, bounceAmount);
			}
			else if (newOffset > MaxScroll) {
				// Too high so bounce it back in
				if (BounceStartTime == 0) {
					// Bounce just started
					BounceStartTime = Time.time;
					BounceStart = newOffset;
				}
				float maxBounceTime = 0.3f;
				float bounceAmount = (Time.time - BounceStartTime) / maxBounceTime;
				if (bounceAmount > 1f) {
					bounceAmount = 1f;
				}
				newOffset = Mathf.Lerp (BounceStart, MaxScroll, bounceAmount);
			}
			
			Offset = newOffset;
		}
		else {
			// Track mouse movement
			
			if (!TrackMouse) {
				return;
			}
			
			float move;
			// Dragging follows the pointer one to one, within the overshoot limits.
			if (Direction == Directions.Vertical) {
				move = mousePos.y - LastMousePos.y;
			}
			else {
				move = mousePos.x - LastMousePos.x;
			}
			float newOffset = Offset;
			newOffset += move;
			if (newOffset < BouncedMin) {
				newOffset = BouncedMin;
			}
			else if (newOffset > BouncedMax) {
				newOffset = BouncedMax;
			}
			Offset = newOffset;
			LastMousePos = mousePos;
			
			if (Direction == Directions.Vertical) {
				move = mousePos.y - LastMouseVelocityPos.y;
			}
			else {
				move = mousePos.x - LastMouseVelocityPos.x;
			}
			// Velocity is resampled only after moving more than MinVelocityRecalcMovementAmount.
			// For example, 2 units in 0.1 s with VelocitySpeed 1 gives 20 units per second.
			if (Mathf.Abs (move) > MinVelocityRecalcMovementAmount) {
				float secondsSince = Time.time - LastMouseVelocityTime;
				LastMouseVelocity = move / secondsSince * VelocitySpeed;
				LastMouseVelocityPos = LastMousePos;
				LastMouseVelocityTime = Time.time;
			}
		}
		
		if (Items != null && Items.Length > 1) {
			// Actual scroll area without bouncing
			float scrollArea = Mathf.Abs (MaxScroll - MinScroll);
			// Compute the size of each item as a ratio of the scroll area
			float itemSize = scrollArea / (Items.Length - 1);
			// Identify the index
			int index = Mathf.RoundToInt (-Offset / itemSize);
			// Clip (shouldn't be necessary)
			if (index < 0) {
				index = 0;
			}
			else if (index >= Items.Length) {
				index = Items.Length - 1;
			}
			for (int i = 0; i < Items.Length; i++) {
				Transform item = Items [i];
				Vector3 zoom;
				if (i == index) {
					zoom = new Vector3 (SelectedZoom, SelectedZoom, 1f);
				}
				else {
					zoom = new Vector3 (OtherZoom, OtherZoom, 1f);
				}
				float amountDiff = SelectedZoom - OtherZoom;
				// The full scale change takes 0.2 s: a gap from 2 to 1.2 moves at 4 per second.
				float zoomSpeed = 5f * amountDiff;
				item.localScale = Vector3.MoveTowards (item.localScale, zoom,
				                                       Time.deltaTime * zoomSpeed);
			}
		}
	}
}
