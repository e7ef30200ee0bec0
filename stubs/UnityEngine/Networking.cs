// A stand-in for the Unity engine's networking: one process acting as host, no sockets.
// A [Command] method is a plain call, so it runs at once, as it does on a host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking
{
	public class NetworkBehaviour : MonoBehaviour
	{
		public bool isServer { get; internal set; }
		public bool isLocalPlayer { get; internal set; }
		public bool hasAuthority { get; internal set; }
		public virtual void OnStartLocalPlayer() { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SyncVarAttribute : Attribute
	{
		public string hook;
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class CommandAttribute : Attribute { }

	public static class NetworkServer
	{
		/// <summary>What has been spawned, for the host to show.</summary>
		public static readonly List<GameObject> spawned = new List<GameObject>();

		public static void Spawn(GameObject obj) { Mark(obj, false, false); }
		public static void SpawnWithClientAuthority(GameObject obj, GameObject player) { Mark(obj, false, true); }

		/// <summary>Stand-in only: the host's own player object joins, and its OnStartLocalPlayer runs.</summary>
		public static void AddLocalPlayer(GameObject player)
		{
			Mark(player, true, true);
			foreach (NetworkBehaviour b in player.components.OfType<NetworkBehaviour>().ToArray()) b.OnStartLocalPlayer();
		}

		static void Mark(GameObject obj, bool localPlayer, bool authority)
		{
			spawned.Add(obj);
			foreach (NetworkBehaviour b in obj.components.OfType<NetworkBehaviour>())
			{
				b.isServer = true;
				b.isLocalPlayer = localPlayer;
				b.hasAuthority = authority;
			}
		}
	}
}
