using UnityEngine;

namespace SOLRIVEL.MVC{
	/// <summary>
	/// The controller side of MVC: a singleton with Model's shape (Instance, Setup, Tick).
	/// </summary>
	public class Controller<T> : Model<T> where T : MonoBehaviour{
	}
}
