/*
 * Drives the player once level generation has finished: each frame it handles item scrolling,
 * mouse mining and shrine clicks, tank-style movement and jumping, then asks the level generator
 * to refresh cubes around the player. The inventory is an array of cube references selected by
 * currently_held_item, where -2 means empty hands, -1 the shovel and 0 or more a slot. The held
 * cube is shown by writing its coordinates above the player's head. Shrine shares this state: it
 * reads the selection and inventory, sets next_to_a_shrine, and places the selected cube on its
 * altar.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public LevelGenerator sce_level_gen;
    public float gravity_multiplier = 2;
    /// <summary>
    /// Only ever reset to zero here; it is never integrated, so the step-sound check that requires
    /// zero always passes.
    /// </summary>
    private float vertical_velocity;
    public float speed = 10;
    /// <summary>
    /// Signed scalar speed along transform.forward, not a vector; positive moves forward and
    /// negative moves backward.
    /// </summary>
    private float velocity;
    public float rotation_speed = 30;

    public float max_velocity = 20;
    public float friction = 8;
    public float jump_added_velocity = 10;

    private bool is_jumping;
    private bool is_falling;
    private float last_y_position;
    // Digging
    // ----
    // at least 1.0f
    public float min_distance_to_mine = 1.0f;
    /// <summary>
    /// Overwritten in Start with the spawn position, so the Inspector value is not used.
    /// </summary>
    public Vector3 respawn_position;
    public float y_respawn_level = -1000.0f;
    public GameObject highlight_cube;
    // Objects
    public GameObject show_move;
    public GameObject empty_inventory;
    // Cube N' Shovel pickup
    public GameObject shovel_object;
    public bool auto_moving;
    public Vector3 position_auto_moving_to;
    // I/O configuration
    // Cool-down for clicks
    // ----
    public float mouse_cool_down = 0.2f;
    /// <summary>
    /// Counts down to zero; a click is only acted on once it reaches zero or below.
    /// </summary>
    private float cur_mouse_cool_down;
    // Scrolling to cycle hold items
    // >= 0: cube; -1: shovel; -2: empty
    // available ranges for inv:
    // -2 -> total-1
    public int currently_held_item;
    public int inventory_capacity = 10;
    /// <summary>
    /// Must track the number of non-null slots, because mining trusts it to guarantee that a free
    /// slot exists.
    /// </summary>
    public int cubes_in_inventory;
    public Cube[] cube_inventory;
    public float time_to_scroll_cooldown = 0.05f;
    private float cur_time_to_scroll_cooldown;
    public bool is_holding_shovel;
    public bool is_mining;
    public GameManager sce_GM;
    /// <summary>
    /// Written by Shrine's trigger enter and exit; while true, the held cube stays on the altar
    /// instead of above the head.
    /// </summary>
    public bool next_to_a_shrine;
    public Shrine shrine_in_scene;
    // Audio
    // Mining
    // -------
    public AudioClip[] stone_dig;
    public AudioClip[] dirt_dig;
    // Walking
    public float step_timer = 0.2f;
    private float cur_step_timer;
    public AudioClip[] stone_steps;
    public AudioClip[] dirt_steps;
    public AudioClip[] grass_steps;
    public AudioClip[] stone_digs;
    public AudioClip[] dirt_digs;
    public AudioClip[] grass_digs;
    public AudioSource step_sfx;
    public AudioSource dig_sfx;
    public AudioSource landing_sfx;
    public AudioSource shovel_pickup;
    private Rigidbody att_rigid;

    void Start()
    {
        if (this.sce_level_gen == null)
        {
            this.sce_level_gen = GameObject.FindObjectOfType<LevelGenerator>();
        }

        if(sce_GM == null)
        {
            sce_GM = GameObject.FindObjectOfType<GameManager>();
        }
        if(shrine_in_scene == null)
        {
            shrine_in_scene = GameObject.FindObjectOfType<Shrine>();
        }
        // Physics body used for ground checks, jumping, respawning and freezing while the level is
        // built.
        att_rigid = this.GetComponent<Rigidbody>();
        last_y_position = this.transform.position.y;

        respawn_position = this.transform.position;
        // Sized once here; later loops index it with inventory_capacity, so the capacity must not
        // change after Start.
        cube_inventory = new Cube[inventory_capacity];
    }

    void Update()
    {
        if(cur_mouse_cool_down > 0.0f)
        {
            cur_mouse_cool_down -= Time.deltaTime;
        }
        // While generation is unfinished the body is made kinematic so physics does not move it,
        // and the return also skips all input.
        if((this.sce_level_gen != null && this.sce_level_gen.finished_generating == false))
        {
            att_rigid.isKinematic = true;
            return;
        }
        att_rigid.isKinematic = false;

        InventoryUpdate();
        MouseHighlighting();
        MoveCharacterManually();
        sce_level_gen.RefreshCubes(this.transform.position);
    }
    void InventoryUpdate()
    {
        float scroll_amount = InputManager.GetScrollWheel();

        // Each frame, keeps the selected cube two cube_dims above the player; at a shrine the cube
        // is left where the shrine placed it.
        if (currently_held_item >= 0 && next_to_a_shrine == false && cube_inventory[currently_held_item] != null)
        {
            cube_inventory[currently_held_item].coordinates = this.transform.position + Vector3.up * sce_level_gen.cube_dims * 2.0f;
        }
        if(scroll_amount != 0.0f && cur_time_to_scroll_cooldown <= 0.0f)
        {
            cur_time_to_scroll_cooldown = time_to_scroll_cooldown;
            
            // Should iterate forward or backwards depending on direction scrolled
            if(scroll_amount > 0.0f)
            {   // Scrolling forward
                currently_held_item = currently_held_item + 1;
            }
            else if(scroll_amount < 0.0f)
            {   // Scrolling backwards
                currently_held_item = currently_held_item - 1;
            }
            // Bounds checking
            if(currently_held_item >= inventory_capacity)
            {
                currently_held_item = -2;
            }

            if (currently_held_item < -2)
            {
                currently_held_item = inventory_capacity - 1;
            }
            // What is currently being held?
            Debug.Log("scroooooool: " + currently_held_item);
            
            // Update visuals
            UpdateInventorySelect();
            // Re-runs the shrine's enter logic so the newly selected cube moves onto the altar and
            // becomes the sacrifice candidate.
            if (next_to_a_shrine == true)
            {
                shrine_in_scene.OnTriggerEnter(this.GetComponent<Collider>());
            }
        }
        // The cooldown is set when a scroll is accepted and counted down here afterwards, so at
        // most one step is taken per cooldown period.
        if (cur_time_to_scroll_cooldown > 0.0f)
        {
            cur_time_to_scroll_cooldown -= Time.deltaTime;
        }
    }
    void MouseHighlighting()
    {
        GameObject obj_hit_by_mouse = InputManager.GetObjectFromMouseRay(Camera.main);
        if(obj_hit_by_mouse != null)
        {
            // The highlight snaps to any hovered cube piece, whatever its distance; the range
            // check applies only to mining.
            if (obj_hit_by_mouse.tag == "cube_piece")
            {
                highlight_cube.transform.position = obj_hit_by_mouse.transform.position;
            }
            // Mining cubes && interacting with terrain objects I.E shrines
            // ----
            if(Input.GetMouseButton(0) && cur_mouse_cool_down <= 0.0f)
            {
                if(obj_hit_by_mouse.tag == "shrine" && next_to_a_shrine == true)
                {
                    if (this.currently_held_item >= 0 && cube_inventory[this.currently_held_item] != null)
                    {   // Take selected cube and sacrifice it

                        // The shrine consumes its own possible_sacrifice_object, which it recorded
                        // when the player entered or scrolled; the slot is then cleared and the
                        // count decremented.
                        shrine_in_scene.EatSelectedCube();

                        cube_inventory[this.currently_held_item] = null;
                        cubes_in_inventory--;
                    }
                    // The cooldown applies even when no cube was held, so repeated clicks on the
                    // shrine are throttled.
                    cur_mouse_cool_down = mouse_cool_down;
                }
                

                // Mining needs the piece to be closer than min_distance_to_mine, the shovel to
                // have been picked up (shovel_object is set), and room in the inventory.
                if (obj_hit_by_mouse.tag == "cube_piece" 
                    && (Vector3.Distance(obj_hit_by_mouse.transform.position, this.transform.position) < min_distance_to_mine) 
                    && shovel_object != null
                    && cubes_in_inventory < inventory_capacity)
                {
                    Cube possible_cube = obj_hit_by_mouse.GetComponent<Cube_Piece>().attached_cube;
                    if (possible_cube != null)
                    {
                        // The cube is removed from the level first, then the surrounding cubes are
                        // refreshed immediately so the hole shows this frame.
                        sce_level_gen.TakeOutCube(possible_cube);
                        sce_level_gen.RefreshCubes(this.transform.position);
                        
                        cubes_in_inventory++;

                        // Find a spot to place said cube
                        // ----
                        for (int i = 0; i < inventory_capacity; ++i)
                        {
                            if (cube_inventory[i] == null)
                            {
                                currently_held_item = i;
                                if(possible_cube == null)
                                {
                                    Debug.Log("possible cube is null");
                                }
                                cube_inventory[i] = possible_cube;
                                cube_inventory[i].coordinates = this.transform.position + Vector3.up * sce_level_gen.cube_dims * 2.0f;
                                possible_cube = null;

                                UpdateInventorySelect();
                                break;
                            }
                        }
                    }
                    // Set only when the mining conditions held, even if the piece had no attached
                    // cube.
                    cur_mouse_cool_down = mouse_cool_down;


                }
            }
        }
    }
    void UpdateInventorySelect()
    {
        
        Debug.Log("Held Item: " + currently_held_item);
        // Leaving the shovel for empty hands hides it; the branch below hides it for any other
        // selection as well.
        if (currently_held_item == -2 && is_holding_shovel == true)
        {
            is_holding_shovel = false;
            shovel_object.SetActive(false);
        }
        // Is holding shovel
        if(currently_held_item == -1)
        {
            if(shovel_object != null)
            {
                is_holding_shovel = true;
                shovel_object.SetActive(true);
            }
            else
            {
                // Shovel is not in the inventory, adjust and set to empty
                currently_held_item = -2;
            }
        }
        // Not holding shovel
        else if (is_holding_shovel == true)
        {
            is_holding_shovel = false;
            shovel_object.SetActive(false);
        }
        bool is_actively_holding_cube = false;
        // Update each cube position or > inventory capacity if they are else-where
        for (int i = 0; i < inventory_capacity; ++i)
        {
            if(cube_inventory[i] != null)
            {
                if (currently_held_item == i)
                {
                    cube_inventory[i].coordinates = this.transform.position + Vector3.up * sce_level_gen.cube_dims * 2.0f;
                    is_actively_holding_cube = true;
                }
                else
                {
                    cube_inventory[i].coordinates = Vector3.up * 100000000;
                }
            }
        }
        
        // The empty indicator appears only when a cube slot is selected but holds nothing; empty
        // hands (-2) and the shovel never show it.
        if(is_actively_holding_cube == false && is_holding_shovel == false && currently_held_item != -2)
        {
            empty_inventory.SetActive(true);
            empty_inventory.transform.parent = this.transform;
            empty_inventory.transform.localPosition = Vector3.up;
        }
        else
        {
            empty_inventory.SetActive(false);
        }
    }
    void AutoMoveCharacter()
    {
        // The direction is not normalised, so the step scales with the remaining distance and the
        // character slows as it nears the target.
        Vector3 direction = position_auto_moving_to - this.transform.position;
        
        // Accelerates at half of speed per second, then applies friction and caps the result at
        // max_velocity with no lower bound.
        velocity = velocity + (this.speed * 0.5f * Time.deltaTime);
        velocity = velocity - (this.friction * Time.deltaTime);
       if(velocity > max_velocity)
        {
            velocity = max_velocity;
        }
        this.transform.position = this.transform.position + (direction * velocity * Time.deltaTime);
    }
    void MoveCharacterManually()
    {
        float x_input = InputManager.GetXAxis();
        float z_input = InputManager.GetZAxis();

        // Any movement input cancels auto-moving.
        if (x_input != 0.0f || z_input != 0.0f)
        {
            auto_moving = false;
        }
        // Only the Z axis changes speed; the X axis turns the character (tank controls).
        velocity = velocity + (z_input * this.speed * Time.deltaTime);
        if (velocity > max_velocity)
        {
            velocity = max_velocity;
        }
        else if (velocity < -max_velocity)
        {
            velocity = -max_velocity;
        }
        // Snaps to zero when friction would overshoot. For example, with friction 8 and a frame
        // time of 0.02 the step is 0.16, so a velocity of 0.1 becomes 0 instead of flipping to
        // -0.06.
        if (Mathf.Abs(velocity) < friction * Time.deltaTime)
        {
            velocity = 0.0f;
        }
        else if (velocity > 0.0f)
        {
            velocity = velocity - friction * Time.deltaTime;
        }
        else if (velocity < -0.0f)
        {
            velocity = velocity + friction * Time.deltaTime;
        }
        // Rotation of Character
        this.transform.Rotate(0, x_input * this.rotation_speed * Time.deltaTime, 0);
        // Position change of character
        this.transform.position = this.transform.position + (this.transform.forward * velocity * Time.deltaTime);

        // Character jumping
        // ----
        float cube_dims = sce_level_gen.cube_dims;
        RaycastHit hit_down;
        // The ray starts one unit below the transform and reaches cube_dims*0.25 further down; the
        // debug lines below only draw a visual guide.
        bool is_hit_below = Physics.Raycast(this.transform.position + Vector3.down, Vector3.down, out hit_down, (cube_dims * 0.25f));
        if(is_hit_below == true)
        {
            Debug.DrawLine(this.transform.position, this.transform.position + Vector3.down * (cube_dims * 0.5f), Color.red);
            if (att_rigid.velocity.y == 0.0f)
            {
                is_jumping = false;
            }
        }
        else
        {
            Debug.DrawLine(this.transform.position, this.transform.position + Vector3.down * (cube_dims * 0.5f), Color.white);
        }
        // A jump needs ground within the ray and an exactly zero vertical rigidbody velocity,
        // which stops repeated jumps while rising or falling.
        if (InputManager.GetJumpAxis() != 0.0f && is_hit_below == true)
        {
            if(att_rigid.velocity.y == 0.0f)
            {
                att_rigid.velocity = Vector3.zero;
                
                // Uses the default force mode for a single frame, so jump_added_velocity acts as a
                // force rather than as a velocity change.
                att_rigid.AddForce(Vector3.up * jump_added_velocity);
                is_jumping = true;
            }
        }
        Cube nearest_cube = sce_level_gen.GetNearestCube(this.transform.position);
        // Samples the cube one cube_dims below the player to choose which step sound to play.
        Cube cube_below_player = sce_level_gen.GetNearestCube(this.transform.position + Vector3.down * cube_dims);

        // Respawn when falling out of the world
        // ----
        if (this.transform.position.y < y_respawn_level)
        {
            // Falling below y_respawn_level returns the player to the start position and clears
            // momentum so the fall does not carry over.
            this.transform.position = respawn_position;
            vertical_velocity = 0.0f;
            att_rigid.velocity = Vector3.zero;
        }
        // Step sounds
        // ----
        if (is_falling == false && is_jumping == false && velocity != 0.0f
            && vertical_velocity == 0.0f && cube_below_player != null)
        {
            // Countdown
            if(cur_step_timer <= 0.0f)
            {
                // Relic cubes match none of the branches, so the clip stays null.
                AudioClip clip = null;
                // Check which cube is "below" the player
                // ----
                if(cube_below_player.type == CUBE_TYPE.CUBE_STONE)
                {
                    clip = stone_steps[Random.Range(0, stone_steps.Length)];
                }
                else if(cube_below_player.type == CUBE_TYPE.CUBE_GRASS)
                {
                    clip = grass_steps[Random.Range(0, grass_steps.Length)];
                }
                else if(cube_below_player.type == CUBE_TYPE.CUBE_DIRT)
                {
                    clip = dirt_steps[Random.Range(0, dirt_steps.Length)];
                }
                step_sfx.clip = clip;
                // A pitch jitter of ±0.1 varies repeated steps.
                step_sfx.pitch = 1.0f + Random.Range(-0.1f, 0.1f);
                step_sfx.Play();
                
                
                cur_step_timer = step_timer;
            }
            else
            {
                cur_step_timer -= Time.deltaTime;
            }
        }
    }

    // Handle picking up the shovel
    void OnCollisionEnter(Collision collision)
    {
        // Removing the shovel's Rigidbody and Collider lets it ride along as a child without
        // physics or further collisions.
        if(collision.collider.tag == "shovel")
        {
            shovel_object = collision.collider.gameObject;
            Destroy(shovel_object.GetComponent<Rigidbody>());
            Destroy(shovel_object.GetComponent<Collider>());
            shovel_object.transform.parent = this.transform;
            shovel_object.transform.localPosition = Vector3.up * (sce_level_gen.cube_dims * 1.5f);
            // Picking up the shovel selects it right away and records the pickup on the
            // GameManager.
            currently_held_item = -1;
            UpdateInventorySelect();
            sce_GM.shovel_obtained = true;
            shovel_pickup.Play();
        }
    }
}
