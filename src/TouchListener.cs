/*
 * Turns touch input seen through this camera into SendMessage calls on the objects under each
 * finger. Each frame every touch is hit-tested with a 3D raycast or a 2D overlap point, chosen by
 * colliderMode; an object pressed at Began is remembered per finger and gets drag and up messages
 * until that finger ends or is cancelled. Hover messages compare the current hit with a hit-test
 * at the finger's position from the previous frame, which Update records at its end.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchListener : MonoBehaviour
{
	public ColliderMode colliderMode;
	
	private Camera parentCamera;
	
	/// <summary>
	/// Pressed objects, each held by one finger and looked up by the finger id of the stored touch.
	/// </summary>
	private List<TrackedObject> trackedObjectList = new List<TrackedObject>();
	private List<TrackedTouch> trackedTouchList = new List<TrackedTouch>();
	
	private void Start()
	{
		parentCamera = GetComponent<Camera>();
	}
	
	private void Update()
	{
		if( !enabled ) return; // unity does not truly disable camera updateing!
		foreach( Touch touch in Input.touches )
		{
			GameObject objectHit = null;
			switch( colliderMode )
			{
				case ColliderMode.Collider:
					Ray ray = parentCamera.ScreenPointToRay(touch.position);
					bool hit = Physics.Raycast(ray, out RaycastHit hitInfo);
					objectHit = hit ? hitInfo.collider.gameObject : null;
				break;
				case ColliderMode.Collider2D:
                    var touchWordPoint = parentCamera.ScreenToWorldPoint(touch.position);
                    var touchPoint = new Vector2(touchWordPoint.x, touchWordPoint.y);
                    // Only colliders on layers in the camera's culling mask, with z between this
                    // object's z plus the near and far clip distances, count as hits.
                    var hitCollider = Physics2D.OverlapPoint(touchPoint, parentCamera.cullingMask,
                                                    transform.position.z + parentCamera.nearClipPlane,
                                                    transform.position.z + parentCamera.farClipPlane);
					objectHit = (hitCollider != null) ? hitCollider.gameObject : null;
				break;
			}
			
			switch( touch.phase )
			{
				case TouchPhase.Began:
					// An object already held by another finger is not tracked again, so a second
					// finger on it gets no OnTouchDown and no later drag or up messages.
					if( objectHit != null && !trackedObjectList.Exists( trObj => trObj.gameObject == objectHit ) )
					{
						trackedObjectList.Add( new TrackedObject( touch, objectHit ) );
						objectHit.SendMessage( "OnTouchDown", touch, SendMessageOptions.DontRequireReceiver );
					}
				break;
				case TouchPhase.Ended:
					bool containsCancel = trackedObjectList.Exists( trObj => trObj.touch.fingerId == touch.fingerId );
					GameObject objCancel = containsCancel ? trackedObjectList.Find( trObj => trObj.touch.fingerId == touch.fingerId ).gameObject : null;
					if( containsCancel )
					{
						// Release over the pressed object counts as a click: OnTouchUpAsButton,
						// then OnTouchUp. Release anywhere else sends only OnTouchUp.
						if( objCancel == objectHit )
						{
							objCancel.SendMessage( "OnTouchUpAsButton", touch, SendMessageOptions.DontRequireReceiver );
							objCancel.SendMessage( "OnTouchUp", touch, SendMessageOptions.DontRequireReceiver );
						}
						else
						{
							objCancel.SendMessage( "OnTouchUp", touch, SendMessageOptions.DontRequireReceiver );
						}
					}
					
					trackedObjectList.RemoveAll( trObj => trObj.touch.fingerId == touch.fingerId );
				break;
				case TouchPhase.Moved:
					// handle sendmessage OnTouchOver
					Vector3 tPos =
						trackedTouchList.Exists(trTch => trTch.fingerId == touch.fingerId ) ?
						trackedTouchList.Find(trTch => trTch.fingerId == touch.fingerId ).position :
						touch.position;
					
					// objectPrev is what lay under this finger last frame; a finger with no
					// recorded position is tested at its current position instead, so it normally
					// gets OnTouchOver.
					GameObject objectPrev;
					if( colliderMode == ColliderMode.Collider2D )
					{
						var prevCollider = Physics2D.OverlapPoint(parentCamera.ScreenToWorldPoint(tPos), parentCamera.cullingMask,
						                                          transform.position.z + parentCamera.nearClipPlane,
						                                          transform.position.z + parentCamera.farClipPlane);
						objectPrev = (prevCollider != null) ? prevCollider.gameObject : null;
					}
					else
					{
						Ray tRay = parentCamera.ScreenPointToRay(tPos);
						bool tHit = Physics.Raycast( tRay, out RaycastHit tHitInfo, parentCamera.farClipPlane, parentCamera.cullingMask );
						objectPrev = tHit ? tHitInfo.collider.gameObject : null;
					}
					
					// handle sendmessage OnTouchDrag, OnTouchDown, OnTouchUp
					bool containsMove = trackedObjectList.Exists( trObj => trObj.touch.fingerId == touch.fingerId );
					GameObject objMove = containsMove ? trackedObjectList.Find( trObj => trObj.touch.fingerId == touch.fingerId ).gameObject : null;
					if( containsMove )
					{
						objMove.SendMessage( "OnTouchDrag", touch, SendMessageOptions.DontRequireReceiver );
					}
					
					// The same object in both frames gets OnTouchOver; on a change the new object
					// gets OnTouchEnter before the old one gets OnTouchExit, and either may be
					// missing.
					if( objectHit == objectPrev )
					{
						if( objectHit != null )
						{
							objectHit.SendMessage( "OnTouchOver", touch, SendMessageOptions.DontRequireReceiver );
						}
					}
					else
					{
						if( objectHit != null )
						{
							objectHit.SendMessage( "OnTouchEnter", touch, SendMessageOptions.DontRequireReceiver );
						}
						
						if( objectPrev != null )
						{
							objectPrev.SendMessage( "OnTouchExit", touch, SendMessageOptions.DontRequireReceiver );
						}
					}
				break;
				// A resting finger keeps sending OnTouchDrag to its pressed object and OnTouchOver
				// to what is under it.
				case TouchPhase.Stationary:
					// handle sendmessage OnTouchDrag, OnTouchDown, OnTouchUp
					bool containsStationary = trackedObjectList.Exists( trObj => trObj.touch.fingerId == touch.fingerId );
					GameObject objStationary = containsStationary ? trackedObjectList.Find( trObj => trObj.touch.fingerId == touch.fingerId ).gameObject : null;
					if( containsStationary )
					{
						objStationary.SendMessage( "OnTouchDrag", touch, SendMessageOptions.DontRequireReceiver );
					}
					
					if( objectHit != null )
					{
						objectHit.SendMessage( "OnTouchOver", touch, SendMessageOptions.DontRequireReceiver );
					}
				break;
				case TouchPhase.Canceled:
					// Cancelling drops the pressed object without sending OnTouchUp.
					trackedObjectList.RemoveAll( trObj => trObj.touch.fingerId == touch.fingerId );
				break;
			}
		}
		
		// Rebuilt only after every touch is handled, so the loop above still sees last frame's
		// positions.
		trackedTouchList.Clear();
		foreach( Touch touch in Input.touches )
		{
			trackedTouchList.Add( new TrackedTouch( touch.fingerId, touch.position ) );
		}
	}
	
	public enum ColliderMode
	{
		Collider   = 0,
		Collider2D = 1
	}
	
	/// <summary>
	/// Keeps the Touch struct from press time; only its fingerId is read afterwards.
	/// </summary>
	private class TrackedObject
	{
		public Touch      touch;
		public GameObject gameObject;
		
		public TrackedObject( Touch touch, GameObject gameObject )
		{
			this.touch      = touch;
			this.gameObject = gameObject;
		}
	}
	
	private class TrackedTouch
	{
		public int     fingerId;
		public Vector2 position;
		
		public TrackedTouch( int fingerId, Vector2 position )
		{
			this.fingerId = fingerId;
			this.position = position;
		}
	}
}
