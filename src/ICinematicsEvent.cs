/*
 * A cinematic step with a Duration that receives the shared context when it is activated, updated
 * and deactivated.
 */
using UnityEngine;

public interface ICinematicsEvent{
	void OnActive(ICinematicsContext context);

	float Duration{
		get;
	}

	void OnDeactive(ICinematicsContext context);

	void OnUpdate(float tpf, ICinematicsContext context); 
}
