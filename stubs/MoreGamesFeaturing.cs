// Stand-in for the maker's cross-promotion button: filling it is printed.
using UnityEngine;

public class MoreGamesFeaturing : MonoBehaviour {
	public void Generate(bool refresh) {
		Debug.Log("[MoreGamesFeaturing] Generate(" + refresh + ")");
	}
}
