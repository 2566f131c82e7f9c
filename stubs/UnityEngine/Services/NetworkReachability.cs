// Part of the engine stand-in (stubs/UnityEngine): plain replacements for Unity's NetworkReachability, the
// Application.internetReachability that returns it, and the UnityEngine.Networking namespace, written from the project's calls.
namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static partial class Application
	{
		// The stand-in's machine counts as on a local network; a host or test sets NotReachable to run offline.
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
	}
}

namespace UnityEngine.Networking
{
	// ResourceHandler5 says "using UnityEngine.Networking;" but calls nothing in it; this keeps the namespace present.
	internal static class NamespaceAnchor { }
}
