// A plain stand-in for the Unity engine, not Unity's code. The animator controller asset is not here and
// no clip plays: the host says which state the animator is in, and the parameters are only kept.
using System.Collections.Generic;

namespace UnityEngine {

	public struct AnimatorStateInfo {
		public int nameHash;
	}

	public class Animator : Component {
		private int stateHash;
		private Dictionary<string, float> floats = new Dictionary<string, float>();
		private Dictionary<string, bool> bools = new Dictionary<string, bool>();

		// No clip plays, so a layer's weight has nothing to blend.
		public void SetLayerWeight(int layerIndex, float weight) {
		}

		public void SetFloat(string name, float value) {
			this.floats[name] = value;
		}

		public float GetFloat(string name) {
			return this.floats.GetValueOrDefault(name);
		}

		public void SetBool(string name, bool value) {
			this.bools[name] = value;
		}

		public bool GetBool(string name) {
			return this.bools.GetValueOrDefault(name);
		}

		// Makes "Base Layer.<stateName>" the current state.
		public void Play(string stateName) {
			this.stateHash = StringToHash("Base Layer." + stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return new AnimatorStateInfo { nameHash = this.stateHash };
		}

		// FNV-1a over the name's characters: the same name always gives the same hash.
		public static int StringToHash(string name) {
			uint hash = 2166136261;
			foreach (char c in name) {
				hash = (hash ^ c) * 16777619;
			}
			return (int)hash;
		}
	}
}
