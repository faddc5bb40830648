using UnityEngine;

/// <summary>
/// One of the six small nodes ringing an entity node; lines join it to its node and to the
/// previous child, and it follows its node around.
/// </summary>
public class XKeyscoreGraphChildNode : GraphNode
{
	/// <summary>
	/// Children are spread 60 degrees apart by nodeId, at a random distance within the ring.
	/// </summary>
	public override void Start()
	{
		float angle = nodeId * 60f * Mathf.Deg2Rad;
		Vector2 dir = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
		GetComponent<RectTransform>().anchoredPosition = GetCenter() + dir * Random.Range(minRange, maxRange);

		base.Start();
	}
}
