/*
 * Orders 3D and 2D colliders by the name of their GameObject, through two static comparer
 * instances shared by any code that sorts body lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TrueSync {
	public class UnityUtils {
		public static TSBodyComparer bodyComparer = new TSBodyComparer();
		public static TSBody2DComparer body2DComparer = new TSBody2DComparer();
		
		public class TSBodyComparer : Comparer<TSCollider> {
			public override int Compare(TSCollider x, TSCollider y) {
				// Equal names compare as 0, which leaves the order of same-named objects to the
				// sort itself.
				return string.CompareOrdinal(x.gameObject.name, y.gameObject.name);
			}
		}
		
		public class TSBody2DComparer : Comparer<TSCollider2D> {
			public override int Compare(TSCollider2D x, TSCollider2D y) {
				return string.CompareOrdinal(x.gameObject.name, y.gameObject.name);
			}
		}
	}
}
