/*
 * Base class for pooled scene objects handled by the PathologicalGames PoolManager. Unity's Start
 * and Update are forwarded to the virtual hooks Started and ObjectUpdate. Every despawn returns
 * the transform to the pool named ObjectPool. Spawn() calls OnSpawn after 0.05 seconds, while
 * Spawn(float) schedules a despawn after the given delay.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class PoolObject : MonoBehaviour {


//  Methods

    #region MonoBehaviour Methods

    protected virtual void Started() { }
    protected virtual void Initialise() { }
    protected virtual void ObjectUpdate(){ }

    // Event called when spawned from a SpawnPool 
    protected virtual void OnSpawn() { }

    void Start() { Started(); }

    void Update() { ObjectUpdate(); }

    #endregion

    // Base methods subclass can override if needed 

    #region Position and Rotation methods

    public virtual void DeSpawn()
    {
        PoolManager.Pools["ObjectPool"].Despawn(this.transform);
    }

    public virtual void DeSpawnWithScale(Vector3 newScale,float delay)
    {
       
    }

    #endregion

    #region Spawn/Destroy methods 

    public virtual void Spawn()
    {
        // Invoke finds the method by name, so an override has to keep the name OnSpawn.
        Invoke("OnSpawn", 0.05f);
    }

    public virtual void Spawn( float despawnTime)
    {
        StartCoroutine(DeSpawn(despawnTime));
    }

    public virtual IEnumerator DeSpawn(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Skips the despawn if the object was deactivated during the wait, for example by an
        // earlier despawn.
        if (gameObject.activeSelf)
        {
            PoolManager.Pools["ObjectPool"].Despawn(this.transform);
        }
    }

    protected virtual IEnumerator DeSpawnWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (gameObject.activeSelf)
        {
            PoolManager.Pools["ObjectPool"].Despawn(this.transform);
            
        }
    }
    
    #endregion
    /// <summary>
    /// Lets code rerun the Started hook on a reused instance.
    /// </summary>
    internal void Reset()
    {
        // solves the OnSpawn not called on first activate(Pool instantiated at runtime) 
        Started();
    }  
	
}
