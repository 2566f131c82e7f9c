using UnityEngine;
using SOLRIVEL.MVC;

/// <summary>
/// The project's singleton base. It is SOLRIVEL.MVC.Model<T> under the name the scripts use.
/// </summary>
public class UnitySingleton<T> : Model<T> where T : MonoBehaviour {
}
