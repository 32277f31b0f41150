/*
 * Extension helpers for Animator and Transform lookups.
 */
using UnityEngine;

public static class Extentions {

	public static float GetAnimationLength (this Animator anim, string name){
		float time = 0;
		RuntimeAnimatorController ac = anim.runtimeAnimatorController;

		// If several clips share the name, the length of the last one wins; no match gives 0.
		foreach (var aclip in ac.animationClips) {
			if (aclip.name == name) {
				time = aclip.length;
			}
		}
		return time;
	}

	public static Transform FindByTag(this Transform t, string tag){
		Transform result = null;
		// Searches only direct children and returns the first one with the tag, or null.
		foreach (Transform child in t) {
			if (child.gameObject.tag == tag) {
				result = child;
				break;
			}
		}
		return result;
	}

	public static Transform Find(this Transform t, string name, bool recursive){
		Transform child = t.Find (name);
		if (child == null && recursive){
			// Depth-first search: each child subtree is searched in order, and the loop stops at
			// the first hit. It returns null when nothing matches.
			for (int i = 0; i < t.childCount && child == null; child = Find(t.GetChild(i), name, recursive), i++) {}
		}
		return child;
	}


}
