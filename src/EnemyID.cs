/*
 * Tags spawned objects with a type and keeps them across scene loads.
 */
using UnityEngine;

public enum EnemyType {Rplus, Rminus, Gplus, Gminus, Bplus, Bminus, Hole}

public class EnemyID : MonoBehaviour {
    
    public  EnemyType enemyType;
    
    void Awake ()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
