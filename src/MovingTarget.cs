/*
 * Moves an object around a closed loop of waypoints taken from its children's positions. Each leg
 * takes longer the farther it goes. The object can also make the camera follow it or release it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MovingTarget : MonoBehaviour
{
    public float speed;
    public int nextWaypoint = 0;
    public List<Vector3> waypoints;
    public bool isMoving = false;

	public string credentials = "aaaaaa";

    void Start()
    {
        // Children's world positions are captured once and the children are hidden. Moving the
        // object later does not move the stored waypoints.
        foreach(Transform child in transform)
        {
            waypoints.Add(child.position);
            child.gameObject.SetActive(false);
        }

    }



    public void Move()
    {
        isMoving = true;
        Anim();
    }

    public void Stop()
    {
        isMoving = false;
        StopAnim();
        // Stopping also releases the camera, in case it was following this object.
        Loose();
    }

    public void Reset()
    {
        // Only the position is reset. nextWaypoint is kept, so the next Move heads to the same
        // waypoint as before.
        transform.localPosition = new Vector3(0,0,-21);
    }
    
    public void Anim()
    {
        // anim vers le prochain waypoint

        transform.DOKill();
        // At least one waypoint must exist, and nextWaypoint must be a valid index.
        Vector3 v = waypoints[nextWaypoint];
        float d = Vector3.Distance(transform.position,v);
        // Duration is distance times speed, so speed is seconds per unit. For example, 10 units at
        // speed 0.5 take 5 s. The linear ease keeps the velocity constant.
        transform.DOMove(v, d * speed).SetEase(Ease.Linear).OnComplete(ContinueAnim);
    }

    public void ContinueAnim()
    {
        nextWaypoint++;
        // The index wraps after the last waypoint, so three waypoints are visited 0, 1, 2, 0 and
        // so on.
        if(nextWaypoint > waypoints.Count - 1)
        {
            nextWaypoint = 0;
        }
        Anim();
    }

    public void StopAnim()
    {
        transform.DOKill();
    }

    public void Follow()
    {
        CameraController.GetInstance().SetTarget(this.transform);
    }

    public void Loose()
    {
        CameraController.GetInstance().RemoveTarget();
    }
}
