/*
 * Keeps a single copy of a set of scripts alive. In Awake the object is optionally kept across
 * scene loads. It is then destroyed if some other PreemptiveObject carries any MonoBehaviour type
 * that this object also carries, apart from its own type.
 */
using UnityEngine;

[AddComponentMenu( "Scene Singleton/PreemptiveObject" )]
public class PreemptiveObject : MonoBehaviour
{
    [Tooltip( "Mark as don't destroy on load." )]
    public bool dontDestroyOnLoad = true;


    //-------------------------
    #region PreemptiveObject INTERNAL
    //-------------------------
    void Awake()
    {
        if ( this.dontDestroyOnLoad )
        {
            DontDestroyOnLoad( this.gameObject );
        }
        
        if ( CheckOtherPreemptives() )
        {
            // Destroy can't be used outside play mode, so DestroyImmediate is used there.
            if ( Application.isPlaying )
            {
                Destroy( this.gameObject );
            }
            else
            {
                DestroyImmediate( this.gameObject );
            }
        }
    }

    bool CheckOtherPreemptives()
    {
        Object[] objs1 = this.GetComponents<MonoBehaviour>();
        PreemptiveObject[] preemptiveObjs = FindObjectsOfType(typeof(PreemptiveObject)) as PreemptiveObject[];

        foreach ( PreemptiveObject preemptiveObj in preemptiveObjs )
        {
            if ( this == preemptiveObj ) { continue; }

            Object[] objs2 = preemptiveObj.GetComponents<MonoBehaviour>();

            // One shared type is enough to mark this object as the duplicate, and the search stops
            // at the first such object.
            if ( !CheckMutualExclusive( objs1, objs2 ) )
            {
                return true;
            }

            
        }
        return false;
    }
    bool CheckMutualExclusive( Object[] objs1, Object[] objs2 )
    {
        foreach (Object a in objs1)
        {
            foreach (Object b in objs2)
            {
                // Every candidate carries this component's own type, so that type is skipped on
                // both sides. Only other shared script types count as a clash.
                if (a.GetType() == this.GetType()) { continue; }
                if (b.GetType() == this.GetType()) { continue; }
                if (a.GetType() == b.GetType()) { return false; }
            }
        }
        return true;
    }
    #endregion
}
