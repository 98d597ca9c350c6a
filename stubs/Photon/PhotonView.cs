// Stand-in of Photon PUN classic's PhotonView, PhotonTargets, PunRPC, PhotonMessageInfo, PhotonStream and the
// Photon.MonoBehaviour / Photon.PunBehaviour bases. RPCs run locally as their targets imply (there are no
// other clients) and are recorded in PhotonServer.rpcs.
using System;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public struct PhotonMessageInfo
{
}

public class PhotonStream
{
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	// Actor number of the owner; 0 is a scene view, which the master client controls.
	public int ownerId;

	public bool isMine
	{
		get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); }
	}

	// All and AllBuffered run here at once, MasterClient only on the master client, Others nowhere.
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (parameters == null)
			parameters = new object[0];
		PhotonServer.rpcs.Add(new PhotonRpc { view = this, methodName = methodName, target = target, parameters = parameters });
		if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient))
			ExecuteRpc(methodName, parameters);
	}

	// Every component of this object with a [PunRPC] method of that name whose parameters take the arguments
	// (missing trailing arguments filled from the parameters' defaults).
	void ExecuteRpc(string methodName, object[] parameters)
	{
		bool found = false;
		foreach (UnityEngine.MonoBehaviour component in GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo method = PhotonNetwork.FindMethod(component.GetType(), methodName, typeof(PunRPC));
			object[] arguments = method == null ? null : Arguments(method.GetParameters(), parameters);
			if (arguments == null)
				continue;
			found = true;
			PhotonNetwork.Invoke(method, component, arguments);
		}
		if (!found)
			Debug.LogError("PhotonView on " + name + " has no method \"" + methodName + "\" marked with [PunRPC] that takes " + parameters.Length + " argument(s).");
	}

	static object[] Arguments(ParameterInfo[] expected, object[] given)
	{
		if (given.Length > expected.Length)
			return null;
		object[] arguments = new object[expected.Length];
		for (int i = 0; i < expected.Length; i++)
		{
			Type type = expected[i].ParameterType;
			if (i >= given.Length)
			{
				if (!expected[i].HasDefaultValue)
					return null;
				arguments[i] = expected[i].DefaultValue;
			}
			else if (given[i] == null ? type.IsValueType && Nullable.GetUnderlyingType(type) == null : !type.IsInstanceOfType(given[i]))
				return null;
			else
				arguments[i] = given[i];
		}
		return arguments;
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		PhotonView pvCache;

		public PhotonView photonView
		{
			get
			{
				if (pvCache == null)
					pvCache = GetComponent<PhotonView>();
				return pvCache;
			}
		}
	}

	// PUN's callbacks as overridable methods; the stand-in sends them by name, so overrides are reached too.
	public class PunBehaviour : MonoBehaviour
	{
		public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
		{
		}

		public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient)
		{
		}
	}
}
