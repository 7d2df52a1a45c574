using UnityEngine;

/// <summary>
/// Broadcasting setInWater reaches every child of the entering object, not just the collider's own
/// object.
/// </summary>
[RequireComponent (typeof(BoxCollider))]
public class DetectWaterCollisions : MonoBehaviour
{
	//It lets the player know if they are in the water and how deep the water is

	BoxCollider boxCollider; //Box collider which is used to trigger the event when objects collide with the water
	
	//Water depth value, which is divided by 2 to set the box collider center y value
	public float waterDepth = 3.0f;

	
	void Start ()
	{
		//Get the box collider
		boxCollider = GetComponent<BoxCollider> ();
		
		//If there is no box collider, create it and cache it
		if (!boxCollider)
			boxCollider = gameObject.AddComponent<BoxCollider> ();
		
		//Get the collider size and set as water depth
		Vector3 size = boxCollider.size;
		// The box spans the full water depth on y; x and z keep their existing size.
		size.y = waterDepth;
		boxCollider.size = size;
		
		//Get collider center and set it when needed
		Vector3 center = boxCollider.center;
		// Half the depth downward puts the box top at the object's origin, so water sits below it;
		// depth 3 gives a center y of -1.5.
		center.y = -waterDepth * 0.5f;
		boxCollider.center = center;
		
		//Activate trigger work for box collider
		boxCollider.isTrigger = true;
	}
	//Trigger for when objects enter the water
	void OnTriggerEnter (Collider collidingObject)
	{
		//Tell the object that it is within the water
		collidingObject.gameObject.BroadcastMessage ("setInWater", true);
	}
	
	//Trigger for when objects exit the water
	void OnTriggerExit (Collider collidingObject)
	{
		//Set that the object is no longer within thew water
		collidingObject.gameObject.BroadcastMessage ("setInWater", false);
	}
}
