/*
 * Moves the player between a pair of elevators behind a screen fade. Interact records the player
 * and the matching arrival point, sets the static IsUsingElevator and sends EnterElevator. When
 * BlackFadeShown arrives, the entered elevator toggles its own and the target's object lists,
 * moves the camera limits to the target's values, teleports the player and sends ExitElevator.
 * When BlackFadeHidden arrives, it clears the player and the flag, which re-enables movement and
 * interaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Doozy.Engine;
using UnityEngine;

public class Elevator : Interactable
{
    public Elevator targetElevator;
    public List<GameObject> objectsToEnableDisable;

    public float cameraY;
    public float minCameraX;
    public float maxCameraX;

    private Player _player;
    private Vector2 _newPos;

    private CameraFollow _cam;
    private Elevator _targetElevator;
    private Action<GameEventMessage> _onBlackFadeShown;
    private Action<GameEventMessage> _onBlackFadeHidden;

    public static bool IsUsingElevator { get; private set; }

    private void Awake()
    {
        _cam = Camera.main.GetComponent<CameraFollow>();
        // Every elevator listens to the same fade messages; the _player check in the coroutines
        // means only the one that was entered responds. OnDestroy removes them again.
        Message.AddListener<GameEventMessage>("BlackFadeShown", _onBlackFadeShown = msg => { ElevatorEntered(); });
        Message.AddListener<GameEventMessage>("BlackFadeHidden", _onBlackFadeHidden = msg => { ElevatorQuit(); });
    }

    private void OnDestroy()
    {
        Message.RemoveListener("BlackFadeShown", _onBlackFadeShown);
        Message.RemoveListener("BlackFadeHidden", _onBlackFadeHidden);
    }

    private void Update()
    {
        
    }

    private void ElevatorEntered()
    {
        StartCoroutine(ElevatorEnteredEnumerator());
    }

    IEnumerator ElevatorEnteredEnumerator()
    {
        yield return null;

        if (_player == null)
        {
            yield break;
        }
        // ChangeState flips each listed object, so calling it on both elevators swaps which
        // scenery is active at each end.
        ChangeState();
        targetElevator.ChangeState();
        
        // The camera takes the destination's height and horizontal limits before the player is
        // moved there.
        _cam.cameraY = targetElevator.cameraY;
        _cam.minConstraintX = targetElevator.minCameraX;
        _cam.maxConstraintX = targetElevator.maxCameraX;
        _player.TeleportToElevator(_newPos);
        
        GameEventMessage.SendEvent("ExitElevator");
    }

    private void ElevatorQuit()
    {
        StartCoroutine(ElevatorQuitEnumerator());
    }

    IEnumerator ElevatorQuitEnumerator()
    {
        yield return null;

        if (_player == null)
        {
            yield break;
        }

        _player = null;

        // Only the elevator that recorded a player reaches this line, so only it ends the ride.
        IsUsingElevator = false;
    }

    public void ChangeState()
    {
        foreach (var o in objectsToEnableDisable)
        {
            o.SetActive(!o.activeSelf);
        }
    }

    public override void Interact()
    {
        // Only one ride can run at a time; clicks during a ride do nothing.
        if (IsUsingElevator)
        {
            return;
        }

        Debug.Log("Entering evelator!");
        _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        // The arrival point keeps the player's height above this elevator and adds 0.05. For
        // example, a player 1.2 above this elevator and a target at (10, 20) arrive at (10,
        // 21.25).
        _newPos = new Vector2(targetElevator.transform.position.x,
            targetElevator.transform.position.y +
            (_player.transform.position.y - transform.position.y) + 0.05f);
        IsUsingElevator = true;
        GameEventMessage.SendEvent("EnterElevator");
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
    }
}
