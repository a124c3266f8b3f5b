/*
 * Turns a trigger volume into an altar. When the player enters holding a cube, the cube is moved
 * onto sacrifice_position and remembered as the sacrifice candidate. A click from Player then
 * calls EatSelectedCube, which adds the cube's value to the sun and clears the candidate. Leaving
 * the trigger moves the cube back above the player.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shrine : MonoBehaviour
{
    GameManager sce_GM;
    LevelGenerator sce_LG;

    public Transform sacrifice_position;
    public Cube possible_sacrifice_object;
    public AudioSource siphhon_sfx;

    // Start is called before the first frame update
    void Start()
    {
        sce_GM = FindObjectOfType<GameManager>();
        sce_LG = FindObjectOfType<LevelGenerator>();
    }
    public void EatSelectedCube()
    {
        // Assumes a candidate was recorded by OnTriggerEnter; Player only calls this when it holds
        // a cube in the selected slot.
        sce_GM.AddSunValue(possible_sacrifice_object.value);
        possible_sacrifice_object = null;

        siphhon_sfx.pitch = 1.0f + Random.Range(-0.1f, 0.1f);
        siphhon_sfx.Play();
    }
    /// <summary>
    /// Public so Player can call it again after scrolling, which re-stages the newly selected cube.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {   // When the player comes near
        if(other.gameObject.tag == "Player")
        {
            Player player = other.GetComponent<Player>();
            if(player != null)
            {
                if (player.currently_held_item >= 0 && player.cube_inventory[player.currently_held_item] != null)
                {
                    player.cube_inventory[player.currently_held_item].coordinates = this.sacrifice_position.position;
                    possible_sacrifice_object = player.cube_inventory[player.currently_held_item];
                }
                player.next_to_a_shrine = true;
            }
            
        }
    }
    void OnTriggerExit(Collider other)
    {   // When the player walks away
        if (other.gameObject.tag == "Player")
        {
            Player player = other.GetComponent<Player>();
            if (player != null)
            {
                if (player.currently_held_item >= 0 && player.cube_inventory[player.currently_held_item] != null)
                {
                    // One cube_dims up; Player's next update raises it to its usual two cube_dims
                    // while the cube is still selected.
                    player.cube_inventory[player.currently_held_item].coordinates = player.transform.position + Vector3.up * sce_LG.cube_dims;
                    possible_sacrifice_object = null;
                }
                player.next_to_a_shrine = false;
            }
        }
    }
}
