/*
 * Moves one racer each frame while a race runs. OnGameStarted, called through the static
 * GameStartedEvent, resets its state and takes its way from the level. Finishing or OnGameFinished
 * stops it. Update either carries the racer along a zipline or sets its horizontal velocity from
 * moveDirection, runSpeed and slideMultiplier, leaving vertical velocity to gravity and jumps.
 * OnTriggerEnter changes that way, speed or velocity by the components on the trigger it touches,
 * and counts laps at the finish, raising LapFinishedEvent. A tap jumps the user's racer, and a bot
 * without an AIPlayerNew gets an AIPlayer in Awake.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// One racer: it runs the track's way from GameStartedEvent, jumps, and reacts to the track elements
/// it touches. The user's racer jumps on a tap; a bot is driven by its AIPlayerNew, or else by an AIPlayer.
/// </summary>
public class Controller : MonoBehaviour
{
    /// <summary>
    /// Raised with the racer each time it crosses a finish line.
    /// </summary>
    public static System.Action<Controller> LapFinishedEvent;

    public bool isAIPlayer;
    public LayerMask groundLayerMask;
    public float runSpeed = 8f;
    public float jumpPower = 8f;
    public float groundCheckDistance = 0.6f;
    public TextMeshProUGUI rankText;

    private Rigidbody rigid;
    private AIPlayer aiPlayer;
    private Vector3 moveDirection;
    private Zipline zipline;
    private float slideMultiplier = 1f;
    private string playerName;
    private int lapCount;
    private int rank;
    private bool isAlive = true;
    private bool isRunning;
    private bool canDoubleJump = true;
    private bool hasDoubleJumped;

    private void Awake()
    {
        rigid = GetComponent<Rigidbody>();
        // The user's racer never gets an AIPlayer, so aiPlayer stays null for it and for bots with
        // an AIPlayerNew.
        if (isAIPlayer && GetComponent<AIPlayerNew>() == null)
            aiPlayer = new AIPlayer(this);
    }

    void Start()
    {
        GameManager.GameStartedEvent += OnGameStarted;
        GameManager.GameFinishedEvent += OnGameFinished;
    }

    private void OnDestroy()
    {
        // Unsubscribing keeps the static events from calling a destroyed racer.
        GameManager.GameStartedEvent -= OnGameStarted;
        GameManager.GameFinishedEvent -= OnGameFinished;
    }

    private void OnGameStarted(Level level)
    {
        // Resets the state for this race only; rank and canDoubleJump carry over from the last
        // race.
        lapCount = 0;
        isAlive = true;
        isRunning = true;
        moveDirection = level.startDirection;
        slideMultiplier = 1f;
        hasDoubleJumped = false;
    }

    private void OnGameFinished(GameManager.GameMode gameMode, int userScore)
    {
        Stop();
    }

    void Update()
    {
        if (!isRunning)
            return;

        // A racer in the game's finished list stops on its next frame.
        if (GameManager.instance.GetFinishedPlayers().Contains(this))
        {
            Stop();
            return;
        }

        if (zipline != null)
        {
            // Carried along the line, clear of gravity, until the finish end lets go.
            Vector3 finish = zipline.GetFinishPosition();
            // The distance moved this frame: at runSpeed 8, a multiplier of 1.5 and 0.02-second
            // frames, it is 0.24.
            float step = runSpeed * zipline.GetZiplineMultiplier() * Time.deltaTime;
            // Zeroed so the body adds no motion of its own while its position is moved directly.
            rigid.velocity = Vector3.zero;
            // Compares the distance left along the line with the step. Once that distance is
            // within one step, or negative because the racer is past the end, the racer snaps to
            // the end and is released.
            if (Vector3.Dot(finish - transform.position, zipline.GetZiplineDirection()) <= step)
            {
                transform.position = finish;
                LeaveZipline();
            }
            else
            {
                transform.position += zipline.GetZiplineDirection() * step;
            }
            return;
        }

        // Only the user's racer reads taps, and it reads them before any AI update runs.
        if (!isAIPlayer && Input.GetMouseButtonDown(0))
            Jump();

        if (aiPlayer != null)
            aiPlayer.MyUpdate();

        // For direction (1,0,0), runSpeed 8 and slide multiplier 1.5, the x velocity is 12. The y
        // velocity is taken from the body, so gravity and jumps keep acting.
        Vector3 velocity = moveDirection * runSpeed * slideMultiplier;
        velocity.y = rigid.velocity.y;
        rigid.velocity = velocity;
    }

    private void Stop()
    {
        isRunning = false;
        LeaveZipline();
        // Horizontal motion stops, but vertical motion is kept, so a racer in the air still falls.
        rigid.velocity = new Vector3(0, rigid.velocity.y, 0);
    }

    private void LeaveZipline()
    {
        zipline = null;
        rigid.useGravity = true;
    }

    public void Jump()
    {
        if (!isRunning || zipline != null)
            return;

        // A hit within groundCheckDistance below, on the ground mask, counts as grounded: the jump
        // goes ahead and the double jump is re-armed. In the air, one more jump is allowed if
        // canDoubleJump is set, and then none until the racer is grounded again.
        if (Physics.Raycast(transform.position, Vector3.down, groundCheckDistance, groundLayerMask))
        {
            hasDoubleJumped = false;
        }
        else if (canDoubleJump && !hasDoubleJumped)
        {
            hasDoubleJumped = true;
        }
        else
        {
            return;
        }

        Vector3 velocity = rigid.velocity;
        // Replaces the vertical velocity instead of adding to it, so every jump rises at the same
        // speed.
        velocity.y = jumpPower;
        rigid.velocity = velocity;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!isRunning)
            return;

        // Each check is separate, so a trigger holding several of these components applies all of
        // them, in this order.
        DirectionCheck directionCheck = other.GetComponent<DirectionCheck>();
        if (directionCheck != null)
            moveDirection = directionCheck.MoveDirection;

        LevelFinish levelFinish = other.GetComponent<LevelFinish>();
        if (levelFinish != null)
        {
            lapCount++;
            // Crossing the finish also resets the way to the finish direction, undoing a turn made
            // earlier in the lap.
            moveDirection = levelFinish.GetFinishDirection();
            if (LapFinishedEvent != null)
                LapFinishedEvent(this);
        }

        Trampoline trampoline = other.GetComponent<Trampoline>();
        if (trampoline != null)
            rigid.velocity = trampoline.GetJumpDirection();

        ForceArea forceArea = other.GetComponent<ForceArea>();
        if (forceArea != null)
            forceArea.AddForceToPlayer(rigid);

        BreakForce breakForce = other.GetComponent<BreakForce>();
        // Unlike the trampoline, this adds to the current velocity.
        if (breakForce != null)
            rigid.velocity += breakForce.GetBreakDirection();

        SlidePlatform slidePlatform = other.GetComponent<SlidePlatform>();
        // The multiplier holds until OnTriggerExit sees the racer leave the platform.
        if (slidePlatform != null)
            slideMultiplier = slidePlatform.slideSpeedPower;

        Zipline line = other.GetComponent<Zipline>();
        if (line != null)
        {
            zipline = line;
            // Gravity stays off while riding, and LeaveZipline turns it back on.
            rigid.useGravity = false;
            transform.position = line.GetClosestPoint(transform.position);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Only the slide's effect ends on exit; every other trigger effect lasts.
        if (other.GetComponent<SlidePlatform>() != null)
            slideMultiplier = 1f;
    }

    public int GetLapCount()
    {
        return lapCount;
    }

    public bool IsPlayerAlive()
    {
        return isAlive;
    }

    /// <summary>
    /// Knocked out: the racer stops where it is and takes no further part in the race.
    /// </summary>
    public void Die()
    {
        // The racer stays out until the next OnGameStarted sets isAlive again.
        isAlive = false;
        Stop();
    }

    public void SetDoubleJump(bool value)
    {
        canDoubleJump = value;
    }

    public Vector3 GetMoveDirection()
    {
        return moveDirection;
    }

    public Vector3 GetCamDirection()
    {
        // Returns the same value as GetMoveDirection.
        return moveDirection;
    }

    public void UpdateRank(int rank)
    {
        this.rank = rank;
        // Only a racer given a rankText shows its rank on screen.
        if (rankText != null)
            rankText.text = rank.ToString();
    }

    public int GetRank()
    {
        return rank;
    }

    public void SetPlayer(Color color, string name)
    {
        // Program.Screen names a racer by matching this colour against Scenes.Colours.
        GetComponent<Renderer>().material.color = color;
        playerName = name;
    }

    public string GetPlayerName()
    {
        return playerName;
    }
}
