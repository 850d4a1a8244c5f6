/*
 * Drives the player character. Each frame decides whether the head is up, which spends energy and
 * reveals hidden objects. Each physics step sets horizontal velocity from input while keeping
 * vertical velocity. Head-up holds while Space is held, there is energy left, no exhaustion
 * lockout or portrait applies and the intro is done. It is forced on during any dialog without
 * spending energy. Movement freezes during elevator rides, dialogs and portraits, and before the
 * intro is done.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public float movementSpeed;

    private Rigidbody2D _rb;
    private Animator[] _animators;

    private bool _headUp;

    private void Awake()
    {
        _rb = GetComponent<Rigidbody2D>();
        _animators = GetComponentsInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if ((Input.GetKey(KeyCode.Space) && !GameControl.Instance.HasUsedEnergy && GameControl.Instance.Energy > 0 && !GameControl.Instance.IsShowingPortrait && GameControl.Instance.IntroDone) || DialogManager.IsRunningDialog)
        {
            if (!DialogManager.IsRunningDialog)
            {
                GameControl.Instance.UseEnergy();
            }
            else
            {
                GameControl.Instance.StopUsingEnergy();
            }
            // Animators and the show/hide call run only when the head state changes, not every
            // frame.
            if (!_headUp)
            {
                foreach (var animator in _animators)
                {
                    animator.SetBool("HeadUp", true);
                }
                InvisibleObject.ShowAllObjects();
            }
            _headUp = true;
        }
        else
        {
            GameControl.Instance.StopUsingEnergy();
            if (_headUp)
            {
                foreach (var animator in _animators)
                {
                    animator.SetBool("HeadUp", false);
                }
                InvisibleObject.HideAllObjects();
            }
            _headUp = false;
        }
    }

    private float dir = -1;

    private void FixedUpdate()
    {
        Vector2 moveVector = Vector2.zero;
        // Keeping the current vertical velocity lets gravity act even while movement is frozen.
        moveVector.y = _rb.velocity.y;
        if (!Elevator.IsUsingElevator && !DialogManager.IsRunningDialog && !GameControl.Instance.IsShowingPortrait && GameControl.Instance.IntroDone)
        {
            moveVector = new Vector2(Input.GetAxis("Horizontal") * movementSpeed, _rb.velocity.y);
        }

        foreach (var animator in _animators)
        {
            // This reads the previous step's velocity, before the new one is assigned, limited to
            // 0 to 1.
            animator.SetFloat("VelX", Mathf.Clamp01(Mathf.Abs(_rb.velocity.x)));
        }
        _rb.velocity = moveVector;
        
        // With no horizontal input, dir keeps the last facing; it starts at -1.
        if (moveVector.x < 0)
            dir = -1;
        else if (moveVector.x > 0)
            dir = 1;

        foreach (var animator in _animators)
        {
            animator.SetFloat("Dir", dir);
        }
    }

    public void TeleportToElevator(Vector2 pos)
    {
        // Sets the Rigidbody2D position directly, so the move happens without passing through
        // anything in between.
        _rb.position = pos;
    }
}
