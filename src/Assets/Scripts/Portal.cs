using UnityEngine;

/// <summary>
/// Portals come in pairs; each sends the player to the spawn point of its partner.
/// </summary>
public class Portal : MonoBehaviour
{
    public Portal Adjoining_Portal;
    public Transform Spawn_position;

    GameManager sce_gm;


    // Start is called before the first frame update
    void Start()
    {
        sce_gm = FindObjectOfType<GameManager>();    
    }

    /// <summary>
    /// Travel THROO THE UGLYY WOORLD!!!
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            other.gameObject.transform.position = Adjoining_Portal.Spawn_position.transform.position;
            // Every crossing flips the underworld flag, so the flag stays in sync only if portals
            // are always used in pairs.
            sce_gm.in_under_world = !sce_gm.in_under_world;
            // Zeroing velocity stops momentum from carrying the player back into the exit portal.
            other.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;

        }
    }


}
