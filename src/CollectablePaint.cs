using UnityEngine;

public class CollectablePaint : MonoBehaviour {

    public  bool        increase;
    public  PaintColor  paint;
    private EnemyID     id;

    void Awake()
    {
        id =  GetComponent<EnemyID>();
    }

    void Start()
    {
    
    }

    void OnTriggerEnter2D(Collider2D trigger)
    {
        // Only the player collects; any other trigger passes through.
        if(trigger.gameObject.layer == LayerMask.NameToLayer("player"))
        {
            ColorManager.instance.pickUpCollectablePaint(increase, paint);
            // The pickup is pooled rather than destroyed, so it returns to the free list and is
            // deactivated.
            GameManger.instance.makeAvailable(id);
        }
    }

    void OnTriggerExit2D (Collider2D trigger)
    {
        // Pickups leaving the disabler area are recycled the same way, keeping the pool bounded;
        // a pickup already pooled (the exit its deactivation sends) is not added again.
        if(gameObject.activeInHierarchy && trigger.gameObject.layer == LayerMask.NameToLayer("disabler"))
        {
            GameManger.instance.makeAvailable(id);
        }
    }
}
