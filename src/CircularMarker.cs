/*
 * Spawns one, two or four copies of the emitter prefab as children placed on a circle of the given
 * radius, then spins the whole object about its local Z axis every frame so the copies orbit the
 * centre. Start builds the copies once, and Update turns the object only while isActive is set.
 */
using UnityEngine;

public class CircularMarker : MonoBehaviour {
	
	public enum DIRECTION {
		LEFT = 0,
		RIGHT = 1
	};

	public enum TORCH_NUMBER {
		ONE = 1,
		TWO = 2,
		FOUR = 4
	};

	public DIRECTION direction = CircularMarker.DIRECTION.LEFT;
	public TORCH_NUMBER torchNumber = CircularMarker.TORCH_NUMBER.TWO;
	public ParticleEmitter emitter;
	public float radius = 1;
	public float rotationSpeed = 5;
	public bool isActive = true;

	void Start () {
		CreateTorches();
	}

	void CreateTorches() {
		// The copies sit on the local X and Y axes at distance radius, so FOUR puts them 90
		// degrees apart.
		switch ( torchNumber ) {
			case CircularMarker.TORCH_NUMBER.ONE:
				CreateTorchAtPosition(new Vector3(radius, 0, 0));
				break;
			case CircularMarker.TORCH_NUMBER.TWO:
				CreateTorchAtPosition(new Vector3(radius, 0, 0));
				CreateTorchAtPosition(new Vector3(-radius, 0, 0));
				break;
			case CircularMarker.TORCH_NUMBER.FOUR:
				CreateTorchAtPosition(new Vector3(radius, 0, 0));
				CreateTorchAtPosition(new Vector3(-radius, 0, 0));
				CreateTorchAtPosition(new Vector3(0, radius, 0));
				CreateTorchAtPosition(new Vector3(0, -radius, 0));
				break;
		}
	}

	void CreateTorchAtPosition(Vector3 position) {
		ParticleEmitter torch = (ParticleEmitter)Instantiate(emitter);
		torch.transform.parent = this.transform;
		torch.transform.localPosition = position;
	}

	void Update () {
		if ( !isActive ) {
			return;
		}
		// Rotate takes degrees, so rotationSpeed is in degrees per second: at 5 and a 0.02 s frame
		// the object turns 0.1 degrees. RIGHT flips the sign to reverse the spin.
		float rotation = Time.deltaTime * rotationSpeed;
		if ( direction == CircularMarker.DIRECTION.RIGHT ) {
			rotation *= -1;
		}
		transform.Rotate( 0, 0, rotation );
	}
	
}
