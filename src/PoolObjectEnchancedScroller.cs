/*
 * Same pooling base as PoolObject, but deriving from EnhancedScrollerCellView so scroller cells
 * can also be returned to the ObjectPool pool. Start and Update forward to Started and
 * ObjectUpdate. Spawn() does nothing here and there is no OnSpawn hook, so only Spawn(float) has
 * an effect: it schedules a despawn.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using EnhancedUI.EnhancedScroller;

public class PoolObjectEnchancedScroller : EnhancedScrollerCellView {
    
    #region MonoBehaviour Methods
    
    protected virtual void Started() { }
    protected virtual void Initialise() { }
    protected virtual void ObjectUpdate(){ }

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
    }
    
    public virtual void Spawn( float despawnTime)
    {
        StartCoroutine(DeSpawn(despawnTime));
    }
    
    public virtual IEnumerator DeSpawn(float delay)
    {
        yield return new WaitForSeconds(delay);
        // The activeSelf check stops a second despawn when the cell was already deactivated during
        // the delay.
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
   /// Lets code reset a reused cell by rerunning the Started hook.
   /// </summary>
   internal void Reset()
    {
        // solves the OnSpawn not called on first activate(Pool instantiated at runtime) 
        Started();
    }  
    
}
