// Stand-in for Photon PUN classic's networked components: Photon.MonoBehaviour (photonView), PhotonView with RPC routing through PhotonNetwork, the [PunRPC] marker.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		// A networked object carries its PhotonView in the scene; one is added on first request if missing.
		public PhotonView photonView
		{
			get
			{
				PhotonView v = GetComponent<PhotonView>();
				return v != null ? v : gameObject.AddComponent<PhotonView>();
			}
		}
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public class PhotonView : Photon.MonoBehaviour
{
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.Rpc(this, methodName, target, parameters ?? new object[0]);
	}

	// Calls the [PunRPC] method of that name whose parameters fit, on every MonoBehaviour of this object.
	internal void Execute(string methodName, object[] args)
	{
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
		{
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true) || !Fits(m.GetParameters(), args))
					continue;
				found = true;
				try { m.Invoke(mb, args); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			}
		}
		if (!found)
			Debug.LogError("PhotonView on '" + name + "' has no method \"" + methodName + "\" marked with the [PunRPC] property! Args: " + string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name)));
	}

	static bool Fits(ParameterInfo[] ps, object[] args)
	{
		if (ps.Length != args.Length)
			return false;
		for (int i = 0; i < ps.Length; i++)
			if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i]))
				return false;
		return true;
	}
}
