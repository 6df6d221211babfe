using UnityEngine;

public class PlayerMovemement : MonoBehaviour
{
    [Header("Movement")]
    public float moveSpeed;
    public float groundDrag;
    
    [SerializeField] Transform OnGround;
    [SerializeField] Transform OnWall;
    
    public float jumpForce;
    public float jumpCooldown;
    public float inAir;
    bool isJump;

    [HideInInspector] public float walkSpeed; //Movement states, Sprint is not a state anymore, but it remains if I decide to add sprinting again
    [HideInInspector] public float sprintSpeed;

    [Header("Ground Check")]
    public float playerHeight;
    public LayerMask WhatIsGround;
    public Transform orientation;

    [Header("Wall Check")]
    public LayerMask wallLayer;
    
    [Header("Keybinds")]
    public KeyCode jumpKey = KeyCode.Space; //Makes the jump key a variable, players can change it if using the build OR myself
    
    float horizontalInput; //Movment variables
    float verticalInput;

    Vector3 moveDirection;
    Rigidbody rb;

    void Start()
    {
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        rb = GetComponent<Rigidbody>();
        // Stops physics from tipping the body over; the walking direction comes from orientation
        // instead.
        rb.freezeRotation = true;
        // Starts true, so the first grounded press jumps at once.
        isJump = true; //Starts off by the ability to Jump
    }

    //Collects player input
    void MyInput()
    {
        //Take input WASD or UpDownLeftRight and store it
        horizontalInput = Input.GetAxisRaw("Horizontal");
        verticalInput = Input.GetAxisRaw("Vertical");

        //Jumping limiter(I changed the code) facts:
        //The jumpKey can be held down
        //The GetKeyDown method was causing my jump to do nothing and sometimes jump forward?????
        
        //if the jump key is being pressed, isJump is true, the isGrounded function returns true
        if(Input.GetKey(jumpKey) && isJump == true && isGrounded())
        {   
            // GetKey allows holding the key; this flag plus the cooldown limits jumps to one per
            // jumpCooldown seconds while grounded.
            isJump = false; //jump is being pressed so you cannot jump AGAIN

            //call on the jump method
            Jump();

            //invoke the jumpable fuction after a set amount of seconds
            Invoke(nameof(jumpable), jumpCooldown);
        }
    }

    void Update()
    {
        //Take the movement input and execeute movement
        MyInput(); 

        //If player is on the ground, apply friction
        if(isGrounded())
        {
            // High drag on the ground stops the player when input ends; zero in the air keeps
            // momentum.
            rb.drag = groundDrag;
        }
        else
        {
            //Do not slow down player in the air
            rb.drag = 0;
        }
    }

    //Applies gravity onto the gameObject, FixedUpdate runs at a fixed timestep unlike Update so it's better for more advanced movement
    void FixedUpdate() 
    {
        // Added every physics step as an acceleration, so it does not depend on mass.
        GetComponent<Rigidbody>().AddForce(Physics.gravity, ForceMode.Acceleration);
        MovePlayer();
    }

    void MovePlayer()
    {
        // Built from orientation, so forward input moves the way the camera is turned.
        moveDirection = orientation.forward * verticalInput + orientation.right * horizontalInput;

        if(isGrounded())
        {
            // Normalizing keeps diagonal input at the same force as straight input; no input gives
            // a zero vector.
            rb.AddForce(moveDirection.normalized * moveSpeed * 10f, ForceMode.Force);
        }
    
        if(!isGrounded())
        {
            // inAir scales air control; for example 0.4 gives 40% of the ground force.
            rb.AddForce(moveDirection.normalized * moveSpeed * 10f * inAir, ForceMode.Force);
        }
    }

    void Jump()
    {
        //Keep the jumping speed consistent by resing the y-axis velocity evrytime, we also only need to change our jump force to change the jump power
        rb.velocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
        rb.AddForce(transform.up * jumpForce, ForceMode.Impulse);
    }

    //What's so annoying is that I call on this function like a function or a method and it doesn't work, WHY DOES THIS HAVE TO BE NAMED jumpable!!!!!
    public void jumpable() 
    {
        //Jumping has been returned to true
        isJump = true;
    }

    //Identifies if the player is grounded by measuring the distance from the middle the player's center object(WHICH I MUST NOT TOUCH EVER) to the flat map sphere size
    bool isGrounded()
    {
        //Basically it checks the position of the "OnGround" game object, converts it into a sphere and compares it with what is the ground
        if(Physics.CheckSphere(OnGround.position, 0.3f, WhatIsGround))
        {
            // True if any collider on a WhatIsGround layer lies within 0.3 units of OnGround.
            return true;
        }
        else 
        {
            return false;
        }
    }
    
    //Literally Unity Tutorial: This limits the speed of the character, it makes the velocity of it all the hard way controllable instead of just an addition to a force
    private void SpeedControl() 
    {
        Vector3 flatVel = new Vector3(rb.velocity.x, 0f, rb.velocity.z);

        if(flatVel.magnitude > moveSpeed)
        {
            Vector3 limitVel = flatVel.normalized * moveSpeed;
            rb.velocity = new Vector3(limitVel.x, rb.velocity.y, limitVel.z);
        }
    }
}
