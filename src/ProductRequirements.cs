/*
 * Holds gem requirements for three product levels, each as parallel gems and counts arrays whose
 * counts fall as gems are paid. Init snapshots the counts so Reset can restore them and
 * GetProgress can measure payment.
 */
using System;
using UnityEngine;

[Serializable]
public class ProductRequirements {

	public LvlRequirements lvl1;
	public LvlRequirements lvl2;
	public LvlRequirements lvl3;

	private GEM_TYPE gems;

	public void Init() {
		lvl1.Init();
		lvl2.Init();
		lvl3.Init();
	}

	public void Reset() {
		lvl1.Reset();
		lvl2.Reset();
		lvl3.Reset();
	}

	[Serializable]
	public class LvlRequirements {

		public GEM_TYPE[] gems;
		public int[] counts;

		private int[] countsReset;

		private int totalGemsNecessary;

		public int GetResetCount(int index) {
			return countsReset[index];
		}

		public void Init() {
			countsReset = new int[counts.Length];
			for (int i = 0; i < counts.Length; i++) {
				countsReset[i] = counts[i];
			}
			totalGemsNecessary = CountCounts();
		}

		private int CountCounts() {
			int sum = 0;
			for (int i = 0; i < counts.Length; i++) {
				sum += counts[i];
			}
			return sum;
		}

		/// <summary>
		/// Returns the paid share of the initial total: 10 needed and 4 left gives 0.6. A level
		/// that needs nothing counts as complete.
		/// </summary>
		public float GetProgress() {
			if (totalGemsNecessary == 0) {
				return 1;
			}

			int actual = CountCounts();
			return (1 - (float)actual / totalGemsNecessary);
		}

		public void Reset() {
			for (int i = 0; i < counts.Length; i++) {
				counts[i] = countsReset[i];
			}
		}
	}
}
