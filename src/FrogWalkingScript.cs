/*
 * Moves the frog in jumps. iTween slides the frog's root to a target over distance / speed
 * seconds, while Update lifts a child model along a half sine wave to form the arc. A target can
 * be a random point one jumpLength away inside the walking area, the chosen gem, or the nest. Near
 * a gem or the nest, jumps are shortened so the frog lands on its mark. When the tween completes,
 * JumpFinished resets the arc and sends JUMP_FINISHED.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class FrogWalkingScript  {
		
	private Area walkingArea;
	
	private float jumpTime;
	private float jumpTimeTotal;
	private bool modifyHeight;
	
	/// <summary>
	/// The rest position is captured once. Each frame's height is added to it rather than
	/// accumulated.
	/// </summary>
	private Vector3 jumpHeightModifiableModelPosition;
	
	private PlayMakerFSM fsm;
	private FrogCoordinator frog;
	
	public FrogWalkingScript( FrogCoordinator frog, PlayMakerFSM fsm )
	{
		this.frog = frog;
		this.fsm = fsm;
		frog.modelController.FaceToLeft();
		walkingArea = Managers.Objects.WalkingArea.GetComponent<Area>();
		
		jumpHeightModifiableModelPosition = frog.jumpHeightModifiableModel.localPosition;
	}
	
	public void Update( float tpf )
	{
		if( modifyHeight )
		{
			jumpTime += tpf;
			
			// Worked example: at 0.3 s of a 1.2 s jump, t is 0.25, which becomes π/4, so sin gives
			// 0.707 × 0.7 = 0.49 above rest. The clamp holds t at π (height 0) if the frame time
			// overshoots.
			float t = jumpTime / jumpTimeTotal;
			t = Mathf.Clamp01( t );
			
			t *= Mathf.PI; //this makes the function value go all through the half-cycle of sine func
			float height = Mathf.Sin( t ) * frog.jumpHeight;
		    
			ModifyJumpHeightAt( height );
		}
	}
	
	private void ModifyJumpHeightAt( float height )
	{
		frog.jumpHeightModifiableModel.localPosition = new Vector3( jumpHeightModifiableModelPosition.x, jumpHeightModifiableModelPosition.y + height, jumpHeightModifiableModelPosition.z );
	}
	
	public void FindNextJumpSpot()
	{
		FsmVector3 nextJumpSpot = fsm.FsmVariables.GetFsmVector3( "NextJumpSpot" );
		nextJumpSpot.Value = FindNextRandomJumpSpot();
	}
	
	private Vector3 FindNextRandomJumpSpot()
	{
		Vector3 jumpPosition;
		do 
		{
		    Vector2 randomVector = Random.insideUnitCircle;
			// The normalized vector gives only a direction, scaled to exactly jumpLength. The
			// circle's y becomes the world z offset, and the frog's y is kept.
			randomVector = randomVector.normalized * frog.jumpLength;
			jumpPosition = new Vector3( frog.frogTransform.position.x + randomVector.x, frog.frogTransform.position.y, frog.frogTransform.position.z + randomVector.y );
		} 
		while( !IsPointInWalkingArea( jumpPosition ) );
		return jumpPosition;
	}
	
	private bool IsPointInWalkingArea( Vector3 point )
	{
		// Left and bottom edges are inclusive, right and top edges are exclusive, and y is
		// ignored.
		return point.x >= walkingArea.GetLeftPoint().x 
			&& point.x < walkingArea.GetRightPoint().x 
				&& point.z >= walkingArea.GetBottomPoint().z 
					&& point.z < walkingArea.GetTopPoint().z;
		
	}
	
	public void PerformIdleJump()
	{
		FsmVector3 nextJumpSpot = fsm.FsmVariables.GetFsmVector3( "NextJumpSpot" );
		PerformJump( nextJumpSpot.Value, frog.jumpSpeedIdle );
	}
	
	private void PerformJump( Vector3 jumpPosition, float jumpSpeed )
	{
		frog.modelController.FaceTo( jumpPosition );
		
		float timeToTravel = GetTimeToTravel( jumpPosition, jumpSpeed );

		//FORWARD COOR MOVE - smooth start, smooth end
		iTween.EaseType noLinerMovementType = iTween.EaseType.easeInOutQuad;

		// The oncomplete option sends JumpFinished to the frog's GameObject, and
		// FrogCoordinator.JumpFinished forwards it here.
		iTween.MoveTo(frog.gameObject, iTween.Hash("x", jumpPosition.x, "y", jumpPosition.y, "z", jumpPosition.z, "time", timeToTravel, "easetype", noLinerMovementType, "oncomplete", "JumpFinished" ));
		
		jumpTimeTotal = timeToTravel;
		// Resetting jumpTime restarts the arc for every jump, including one started while another
		// is still running.
		jumpTime = 0f;
		modifyHeight = true;
	}
	
	public void JumpFinished()
	{
		modifyHeight = false;
		jumpTime = 0f;
		// Snaps the model back to its rest height when the jump ends.
		ModifyJumpHeightAt( 0f );
		fsm.Fsm.Event( "JUMP_FINISHED" );
	}

	private float GetTimeToTravel( Vector3 target, float speed )
	{
	    return GetTimeToTravel( frog.frogTransform.position, target, speed );
	}
	
	private float GetTimeToTravel( Vector3 start, Vector3 target, float speed )
	{
	    //using  st = vt for distance 
		float travelDistance = Vector3.Distance( start, target );
		// The speed must be positive. A zero speed gives an infinite or NaN duration.
		return travelDistance/speed;
	}
	
	public void JumpToGem()
	{
		FsmGameObject chosenGem = fsm.FsmVariables.GetFsmGameObject( "ChosenGem" );
		Transform gem = chosenGem.Value.transform;
		Vector3 direction = gem.position - frog.frogTransform.position;
		
		//at the end, when the gem is right ahead of the frog, the frog would still jump
		//the full jump length, this is solved by shortening the way while getting closer
		//to the gem.
		if( direction.x > 0 )
		{
			//frog is left from gem
			direction -= frog.gemEatingOffset;
		}
		else
		{
			//frog is right from gem
			direction += frog.gemEatingOffset;
		}
		
		float vectorMagnitude = direction.magnitude;
		
		//we have reached the gem
		if( vectorMagnitude <= 0.1f )
		{
			frog.modelController.FaceTo( gem.position );
			fsm.Fsm.Event( "GEM_REACHED" );
			return;
		}

		float relativeDistance = vectorMagnitude / frog.jumpLength;
		
		float shortFactor = 1f;
		// With jumpLength 4.5, a 9-unit gap gives 2.0, so the frog makes a full 4.5 jump. A 6-unit
		// gap gives 1.33, so the jump is 6 and lands exactly. Any gap up to 1.5 jump lengths is
		// covered in one jump.
		if( relativeDistance <= 1.5f )
		{
			shortFactor = relativeDistance;
		}			
		
		Vector3 shortDirection = direction.normalized * frog.jumpLength * shortFactor;
		Vector3 jumpPosition = frog.frogTransform.position + shortDirection;
		
		PerformJump( jumpPosition, frog.jumpSpeedHunt );
	}
	
	public void JumpToNest()
	{
	    // Uses the same shortening as JumpToGem, but without the eating offset, so the frog aims
	    // straight at the NestPoint.
	    Vector3 direction = frog.Nest.NestPoint.position - frog.frogTransform.position;
		
		float vectorMagnitude = direction.magnitude;
		
		//we have reached the Nest
		if( vectorMagnitude <= 0.1f )
		{
			frog.modelController.FaceTo( frog.Nest.NestPoint.position );
			fsm.Fsm.Event( "NEST_REACHED" );
			return;
		}
		
		float relativeDistance = vectorMagnitude / frog.jumpLength;
		
		float shortFactor = 1f;
		if( relativeDistance <= 1.5f )
		{
			shortFactor = relativeDistance;
		}			
		
		Vector3 shortDirection = direction.normalized * frog.jumpLength * shortFactor;
		Vector3 jumpPosition = frog.frogTransform.position + shortDirection;
		
	    PerformJump( jumpPosition, frog.jumpSpeedHunt );
	}
}
