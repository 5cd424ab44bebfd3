// Stand-in for the Photon network client (PUN): one client, the master, in a room of its own. An RPC runs
// the [PunRPC] method of that name on the view's object here when the target takes this client in.
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, MasterClient }

public class PunRPC : System.Attribute { }

public static class PhotonNetwork {
	public static bool isMasterClient = true;
	public static void Destroy (GameObject targetGo) { Object.Destroy(targetGo); }
}

public class PhotonView : Component {
	public object[] instantiationData;
	public int ownerId;
	public bool isMine;

	public void RPC (string methodName, PhotonTargets target, params object[] parameters) {
		if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) {
			return;
		}
		foreach (MonoBehaviour m in gameObject.components.OfType<MonoBehaviour>().ToList()) {
			MethodInfo rpc = m.GetType().GetMethod(methodName, Engine.Any);
			if (rpc != null && rpc.IsDefined(typeof(PunRPC))) {
				bool asArray = rpc.GetParameters().Length == 1 && rpc.GetParameters()[0].ParameterType == typeof(object[]);
				rpc.Invoke(m, asArray ? new object[] { parameters } : parameters);
			}
		}
	}
}
