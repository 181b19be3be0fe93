/*
 * A PlayMaker state action that takes an instance from a named pool and places it at a computed
 * position and rotation. It can reparent the instance and stores the spawned object in an FSM
 * variable. The position starts from an optional vector, and each axis can be overridden on its
 * own. The result can be shifted by the owner's world position. The action finishes in the same
 * frame it enters.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

[ActionCategory("BrivaVia")]
public class PoolSpawnObjectAction : FsmStateAction {
    public string poolName;
    public bool positionIsLocal = true;
    public bool useEmitterPrefab;
    public Transform prefab;
    public ParticleEmitter emitterPrefab;
    public FsmFloat rotationX;
    public FsmFloat rotationY;
    public FsmFloat rotationZ;
    public FsmVector3 positionVector;
    public FsmFloat positionX;
    public FsmFloat positionY;
    public FsmFloat positionZ;
    public FsmOwnerDefault parent;
    public bool reparent;
    public FsmGameObject spawnedObject;
    public override void OnEnter() {
        // The owner target is used both as the anchor for local positions and as the new parent,
        // so it is dereferenced whenever either option is on.
        GameObject go = Fsm.GetOwnerDefaultTarget(parent);

        Vector3 pos = positionVector.IsNone ? Vector3.zero : positionVector.Value;

        // apply pos overrides
        if (!positionX.IsNone) {
            pos.x = positionX.Value;
        }
        if (!positionY.IsNone) {
            pos.y = positionY.Value;
        }
        if (!positionZ.IsNone) {
            pos.z = positionZ.Value;
        }

        // compensate from local pos
        if (positionIsLocal) {
            // Only the owner's world position is added, not its rotation or scale. Example: vector
            // (1,0,0) with positionY 2 and the owner at (5,5,0) gives (6,7,0).
            pos += go.transform.position;
        }

        Vector3 rotVec = new Vector3(rotationX.Value, rotationY.Value, rotationZ.Value);

        Transform instance;
        if (useEmitterPrefab) {
            // The emitter path spawns the ParticleEmitter component and then takes its transform,
            // so both branches yield a Transform.
            ParticleEmitter emitter = PoolManager.Pools[poolName].Spawn(emitterPrefab, pos, Quaternion.Euler(rotVec));
            instance = emitter.transform;
        }
        else {
            instance = PoolManager.Pools[poolName].Spawn(prefab, pos, Quaternion.Euler(rotVec));
        }

        if (reparent) {
            // Setting Transform.parent keeps the instance's current world position, so reparenting
            // after the spawn does not move it.
            instance.parent = go.transform;
        }

        // Exposes the instance to later FSM states before Finish ends the action.
        spawnedObject.Value = instance.gameObject;

        Finish();
    }

    public override void Reset() {
        poolName = string.Empty;
        prefab = null;
        rotationX = new FsmFloat { UseVariable = true };
        rotationY = new FsmFloat { UseVariable = true };
        rotationZ = new FsmFloat { UseVariable = true };
        positionVector = null;
        positionX = new FsmFloat { UseVariable = true };
        positionY = new FsmFloat { UseVariable = true };
        positionZ = new FsmFloat { UseVariable = true };
        positionIsLocal = true;
        parent = null;
        reparent = false;
        spawnedObject = null;
    }
}
