// Part of the engine stand-in (stubs/UnityEngine): plain replacements for Unity's NetworkReachability (returned by the
// core's Application.internetReachability) and the UnityEngine.Networking namespace, written from the project's calls.
namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
}

namespace UnityEngine.Networking
{
	// ResourceHandler5 says "using UnityEngine.Networking;" but calls nothing in it; this keeps the namespace present.
	internal static class NamespaceAnchor { }
}
