/*
 * Runs a scrolling activity feed in which each pushed event is spawned at a start point and then
 * drifts and fades every frame until it passes an end point and is killed. Events that have been
 * killed are dropped from the tracked list at the start of the next frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerPlayerActivityFeed : MonoBehaviour
{
	public Transform feedContainer;
	public ActivityFeedEvent newEvent;
	public Vector2 origin;
	public Vector2 end;
	public float moveAmplitude;
	public float fadeAmplitude;
	/// <summary>
	/// Live events that are moved and faded each frame; killed ones stay here until the next
	/// cleanup.
	/// </summary>
	List<ActivityFeedEvent> events = new List<ActivityFeedEvent>();
	private List<ActivityFeedEvent> temp;

	void Update()
	{
		if (events.Count > 0)
		{
			// Runs before the loop below, so events killed last frame are no longer moved.
			CleanupEvents();

			foreach (ActivityFeedEvent a in events)
			{
				// Scaling by deltaTime keeps speed per second rather than per frame, e.g.
				// amplitude 100 at 0.02 s per frame moves 2 units.
				a.Move(moveAmplitude * Time.deltaTime);
				a.Fade(fadeAmplitude * Time.deltaTime);
				// Only the x axis is checked against the end point.
				if (a.GetPosition().x > end.x)
				{
					a.Kill();
				}
			}
		}
	}

	void CleanupEvents()
	{
		if (events.Count > 0)
		{
			// Works over a copy because removing from a list while it is being enumerated throws.
			temp = new List<ActivityFeedEvent>(events);
			foreach (ActivityFeedEvent a in temp)
			{
				if(a.killed)
				{
					events.Remove(a);
				}
			}
		}
	}

	public void PushEvent(string type)
	{
		// Each push creates a new copy of the prefab under the container; nothing here limits how
		// many exist at once.
		ActivityFeedEvent e = Instantiate(newEvent, feedContainer);
		e.SetType(type);
		e.SetPosition(origin);
		events.Add(e);
	}
}
