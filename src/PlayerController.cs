/*
 * Runs a touch-controlled player character. EasyTouch touch handlers set moveDirection: touch-down
 * on the left or right button sets x, and the jump button sets y. Update passes moveDirection to
 * the CharacterController every frame, takes gravity off y while airborne, and swaps the texture
 * on the renderer's material for idle, run, jump and death frames. Trigger contacts with tagged
 * objects shrink the player, kill it or mark a win. Win and death write life, coin and time to
 * PlayerPrefs, and death reloads the current scene after a delay. Update reads and lowers the time
 * on the PlayerManager found in Start, so both components must sit on the same object.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {

    /// <summary>
    /// LargePlayer may shoot and uses the mushroom idle and jump textures; SmallPlayer dies on an
    /// enemy hit.
    /// </summary>
    public enum StatePlayer { LargePlayer, SmallPlayer };
    public StatePlayer statePlayer;

    public enum StateDead { Position, Enemy };

    /// <summary>
    /// The displacement given to controller.Move each frame, not scaled by Time.deltaTime: x is set
    /// to ±0.4 by the move buttons, y is set by jumps and lowered by gravity.
    /// </summary>
    public Vector3 moveDirection;
    public CharacterController controller;
    public GameObject bullet;
    public Transform posShot;
    private GameObject objBullet;
    public Texture2D dieTex;
    public Texture2D[] runTex;
    public Texture2D jumpTex;
    public Texture2D[] runTexMushroom;
    public Texture2D jumpTexMushroom;
    public Texture2D idleTex;
    public Texture2D idleTexMushroom;
    public GameObject smokeParticle;

    private int idRun =  0;
    private int idRunMushroom =  0;

    /// <summary>
    /// Selects the mushroom texture set for the run animations; it is set apart from statePlayer,
    /// so the two can disagree until ChangeForm runs.
    /// </summary>
    private bool hasMushroom = false;
    private bool isShoot = false;
    private bool isMove = false;
    public bool isChange = false;
    public bool isDead = false;
    public bool isPause = false;
    private bool isWin = false;
    private bool isInvicible = false;

    /// <summary>
    /// A fixed step per frame rather than Time.deltaTime, so the timers here count frames: the 2.0
    /// death delay is 200 frames and the 1.0 invincibility is 100 frames.
    /// </summary>
    private float deltaTime = 0.01f;
    private float forceJump = 1.4f;
    /// <summary>
    /// Each airborne frame takes 5 × 0.01 = 0.05 off moveDirection.y, so a 1.4 jump keeps rising
    /// for 28 frames before y turns negative.
    /// </summary>
    private float gravity = 5.0f;
    private float afterHitForceDown = 1.0f;
    /// <summary>
    /// Cleared while a run coroutine waits its 0.05 s, so the run frames advance at most once per
    /// wait however often the input handlers fire.
    /// </summary>
    private bool canAnimate = true;
    private Material animateMat;
    private RaycastHit hit;
    private float timeDead = 0;
    private float timeVisible = 0f;
    private bool ishide  = false;

    public GameObject complete;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    PlayerManager pm;

    // Sound
    public AudioClip jumpClip;
    public AudioClip powerUp;
    public AudioClip powerDown;
    public AudioClip shoot;
    public AudioClip audioDead;

    /// <summary>
    /// Handlers are added here and removed in both OnDisable and OnDestroy; removing a delegate
    /// that is not subscribed has no effect on a C# event.
    /// </summary>
    void OnEnable()
    {
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_TouchStart += On_TouchStart;
    }

    void OnDisable()
    {
        UnsubscribeEvent();
    }

    void OnDestroy()
    {
        UnsubscribeEvent();
    }

    void UnsubscribeEvent()
    {
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    void Awake()
    {

    }

	void Start () {
        controller = gameObject.GetComponent<CharacterController>();
        pm = gameObject.GetComponent<PlayerManager>();
        // Reading renderer.material gives this renderer its own material instance, so swapping
        // mainTexture changes only this player.
        animateMat = gameObject.renderer.material;
    }
	
	
	void Update () {
        // After a win this block runs every frame. It shows the complete panel and one star group,
        // then saves life, coin and time, and returns before any movement.
        if (isWin)
        {
            ishide = true;

            if (ishide)
            {
                foreach (Transform child in complete.transform)
                {
                    child.gameObject.SetActive(true);
                }
                // timeInGame counts down from 300. For example, 175 left shows star2, above 200
                // shows star3, and 150 or less shows star1.
                if (pm.timeInGame > 200)
                {
                    foreach (Transform child in star3.transform)
                    {
                        child.gameObject.SetActive(true);
                    }
                }
                else if (pm.timeInGame > 150 && pm.timeInGame <= 200)
                {
                    foreach (Transform child in star2.transform)
                    {
                        child.gameObject.SetActive(true);
                    }
                }
                else if (pm.timeInGame <= 150)
                {
                    foreach (Transform child in star1.transform)
                    {
                        child.gameObject.SetActive(true);
                    }
                }
                

                PlayerPrefs.SetInt("Life", pm.life);
                PlayerPrefs.SetInt("Coin", pm.coin);
                PlayerPrefs.SetInt("TimeLife", (int)pm.timeInGame);
                ishide = false;
            }
            
            return;
        }
        // While dead, DieAnimate keeps moving the body, so the upward 1.4 set on the hit gives a
        // hop and then a fall. After 200 frames Respawn runs.
        if (isDead)
        {
            DieAnimate();
            timeDead += deltaTime;
            if (timeDead > 2.0f)
            {
                Respawn();
            }
            return;
        }
        if (!isPause)
        {
            // Drains 0.03 per unpaused frame, so falling from 300 to 200 takes about 3333 frames.
            pm.timeInGame -= deltaTime*3;
            if (isInvicible)
            {
                this.timeVisible += deltaTime;
                if (timeVisible > 1f)
                {
                    timeVisible = 0f;
                    isInvicible = false;
                }
            }
            // Move runs before this frame's gravity change, so the new y first takes effect next
            // frame.
            controller.Move(moveDirection);
            // isChange is public and is cleared by ChangeForm, so the power-up sound plays once
            // per request.
            if (isChange == true)
            {
                gameObject.audio.clip = powerUp;
                gameObject.audio.Play();
                ChangeForm();
            }
            //--------chay,nhay,dung yen
            if (!isMove && controller.isGrounded == true)
            {
                if (statePlayer == StatePlayer.SmallPlayer)
                {
                    IdleAnimateNormal();
                }
                else
                {
                    IdleAnimateMushroom();
                }
            }
            //--Neu chua cham dat----
            if (controller.isGrounded == false)
            {
                //----Va cham voi vat the------
                if (controller.collisionFlags == CollisionFlags.Above)
                {
                    moveDirection.y -= afterHitForceDown;
                }
                moveDirection.y -= gravity * deltaTime;
            }
        }
    }

    /// <summary>
    /// Keyboard version of the run control, and an iterator, so it does work only when started with
    /// StartCoroutine. A negative axis flips the sprite through localScale.x; with no key or off
    /// the ground it shows the jump texture.
    /// </summary>
    public IEnumerator ControlAnimation()
    {
        if (controller.isGrounded && Input.GetButton("Horizontal"))
        {
            if (canAnimate == true)
            {
                if (Input.GetAxis("Horizontal") < 0)
                {
                    gameObject.transform.localScale = new Vector3(-0.5f, 1.0f, 1.0f);
                    if (!hasMushroom)
                        StartCoroutine(RunAnimateNormal());
                    else
                        StartCoroutine(RunAnimateMushroom());
                }
                else if (Input.GetAxis("Horizontal") > 0)
                {
                    gameObject.transform.localScale = new Vector3(0.5f, 1.0f, 1.0f);
                    if (!hasMushroom)
                        StartCoroutine(RunAnimateNormal());
                    else
                        StartCoroutine(RunAnimateMushroom());
                }
            }
        }
        else
        {
            if (!hasMushroom)
                JumpAnimateNormal();
            else
                JumpAnimateMushroom();
        }
        yield return null;
    }

    /// <summary>
    /// Waits 0.05 s, shows runTex[idRun], then advances the index and wraps it: with 4 textures it
    /// cycles 0,1,2,3,0. runTex must not be empty.
    /// </summary>
    public IEnumerator RunAnimateNormal()
    {
        canAnimate = false;
        yield return new WaitForSeconds(0.05f);
        animateMat.mainTexture = runTex[idRun];
        idRun++;
        if (idRun >= runTex.Length)
            idRun = 0;
        canAnimate = true;
    }

    /// <summary>
    /// Same cycle over the mushroom textures, with its own index, so switching forms keeps each
    /// set's position.
    /// </summary>
    public IEnumerator RunAnimateMushroom()
    {
        canAnimate = false;
        yield return new WaitForSeconds(0.05f);
        animateMat.mainTexture = runTexMushroom[idRunMushroom];
        idRunMushroom++;
        if (idRunMushroom >= runTexMushroom.Length)
            idRunMushroom = 0;
        canAnimate = true;
    }

    private void JumpAnimateNormal()
    {
        animateMat.mainTexture = jumpTex;
    }

    private void JumpAnimateMushroom()
    {
        animateMat.mainTexture = jumpTexMushroom;
    }

    private void IdleAnimateNormal()
    {
        animateMat.mainTexture = idleTex;
    }

    private void IdleAnimateMushroom()
    {
        animateMat.mainTexture = idleTexMushroom;
    }

    /// <summary>
    /// Along with the death texture, applies movement and gravity itself, because Update returns
    /// before its normal movement while dead.
    /// </summary>
    private void DieAnimate()
    {
        animateMat.mainTexture = dieTex;

        controller.Move(moveDirection);
        moveDirection.y -= gravity * deltaTime;
    }

    /// <summary>
    /// Sets hasMushroom and isShoot from the current statePlayer, so statePlayer must be set before
    /// isChange is raised.
    /// </summary>
    public void ChangeForm()
    {
        if (statePlayer == StatePlayer.LargePlayer)
        {
            hasMushroom = true;
            isShoot = true;
        }
        else
        {
            hasMushroom = false;
            isShoot = false;
        }
        isChange = false;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "MushRoom")
        {
            // Only the texture flag changes here; statePlayer stays as it was.
            hasMushroom = true;
        }
        if (col.tag == "Enemy")
        {
            // Hits are ignored during the invincible window. A small player dies; a large one
            // drops to small, bounces up 1.4 and becomes invincible for 100 frames.
            if (!isInvicible)
            {
                if (statePlayer == StatePlayer.SmallPlayer)
                {
                    isDead = true;
                    moveDirection.y = 1.4f;
                    // Moves the body to layer 10 and hides its children for the death fall.
                    gameObject.layer = 10;
                    gameObject.audio.clip = audioDead;
                    gameObject.audio.Play();
                    foreach (Transform child in transform)
                    {
                        child.gameObject.SetActive(false);
                    }
                }
                else
                {
                    gameObject.audio.clip = powerDown;
                    gameObject.audio.Play();
                    statePlayer = StatePlayer.SmallPlayer;
                    hasMushroom = false;
                    moveDirection.y = 1.4f;
                    isInvicible = true;
                }
            }
        }
        if (col.tag == "House")
        {
            isWin = true;
            ishide = true;
            // The key is the next level number as a string: with Level 3 the key "4" is set to 1.
            PlayerPrefs.SetInt(PlayerPrefs.GetInt("Level") + 1 + "", 1);
        }
    }

    public void AddForceJump()
    {
        // Gives a smaller upward push (1.0) than the jump button (1.4).
        moveDirection.y = 1.0f;
    }

    /// <summary>
    /// Only touches on a picked object, while alive and unpaused, set horizontal motion and start a
    /// run frame.
    /// </summary>
    void On_TouchDown(Gesture gesture)
    {
        GameObject pickObject = EasyTouch.GetCurrentPickedObject(gesture.fingerIndex);
        if (pickObject != null)
            if (!isDead && !isPause)
            {
                if (pickObject.name == "ButtonRight")
                {
                    isMove = true;
                    // Moves 0.4 right per frame; a positive localScale.x faces the sprite right,
                    // and the left button below mirrors both values.
                    moveDirection.x = 0.4f;
                    if (canAnimate == true)
                    {
                        transform.localScale = new Vector3(0.5f, 1.0f, 1.0f);
                        if (!hasMushroom)
                            StartCoroutine(RunAnimateNormal());
                        else
                            StartCoroutine(RunAnimateMushroom());
                    }
                }
                else if (pickObject.name == "ButtonLeft")
                {
                    isMove = true;
                    moveDirection.x = -0.4f;
                    if (canAnimate == true)
                    {
                        transform.localScale = new Vector3(-0.5f, 1.0f, 1.0f);
                        if (!hasMushroom)
                            StartCoroutine(RunAnimateNormal());
                        else
                            StartCoroutine(RunAnimateMushroom());
                    }
                }
            }
    }

    /// <summary>
    /// Reacts to any finger lifting, including from the jump or shot button, and always stops
    /// horizontal motion.
    /// </summary>
    void On_TouchUp(Gesture gesture)
    {
        if (!isPause)
        {
            moveDirection.x = 0;
            isMove = false;
            if (controller.isGrounded == true)
            {
                if (statePlayer == StatePlayer.SmallPlayer)
                {
                    IdleAnimateNormal();
                }
                else
                {
                    IdleAnimateMushroom();
                }
            }
        }
    }

    void On_TouchStart(Gesture gesture)
    {
        if (gesture.pickObject != null)
            if (!isWin && !isPause && !this.isDead)
            {
                // A jump needs ground contact; the smoke appears 3 units below the player's
                // position.
                if (controller.isGrounded == true && gesture.pickObject.name == "ButtonJump")
                {
                    gameObject.audio.clip = jumpClip;
                    gameObject.audio.Play();
                    Instantiate(smokeParticle, transform.position - new Vector3(0, 3, 0), transform.rotation);
                    moveDirection.y = forceJump;
                    if (statePlayer == StatePlayer.SmallPlayer)
                    {
                        JumpAnimateNormal();
                    }
                    else
                    {
                        JumpAnimateMushroom();
                    }
                }

                // Only a LargePlayer shoots. The bullet's x speed is the posShot offset from the
                // player times 20 (an offset of 0.5 gives 10), so its sign follows the side
                // posShot is on. The same value is copied to BulletScript.velocityX.
                if (gesture.pickObject.name == "ButtonShot" && statePlayer == StatePlayer.LargePlayer)
                {
                    gameObject.audio.clip = shoot;
                    gameObject.audio.Play();
                    objBullet = Instantiate(bullet, posShot.position, transform.rotation) as GameObject;
                    objBullet.rigidbody.velocity = new Vector3((posShot.position.x - transform.position.x) * 20, 0, 0);
                    objBullet.GetComponent<BulletScript>().velocityX = (posShot.position.x - transform.position.x) * 20;
                }
            }
    }

    void Respawn()
    {
        isDead = false;
        // This is the same PlayerManager as pm, so the lowered life is what gets saved next.
        gameObject.GetComponent<PlayerManager>().life -= 1;
        timeDead = 0;
        PlayerPrefs.SetInt("Life", pm.life);
        PlayerPrefs.SetInt("Coin", pm.coin);
        PlayerPrefs.SetInt("TimeLife", (int)pm.timeInGame);
        
        // Reloading the scene runs PlayerManager.Awake and Start again, which read back the values
        // just saved.
        Application.LoadLevel(Application.loadedLevel);
    }
}
