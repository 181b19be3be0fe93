/*
 * Schedules gem-making events for a dragon. A timer fires at random intervals between minTime and
 * maxTime, and each firing asks a nested selector which of three events to raise. Create builds
 * the instance and sets GemCount to 1, and every GemCount assignment rebuilds the selector. The
 * owner must call Enable to start the timer and OnUpdate every frame.
 */
using System;
public class MakeGemAI {
	
	private Timer makeGemTimer;
	public delegate void MakeGemAIHandler();
	public event MakeGemAIHandler MakeGem1Event;
	public event MakeGemAIHandler MakeGem2Event;
	public event MakeGemAIHandler MakeGem3Event;
	
	private float minTime;
	private float maxTime;
	
	private bool randomGemOrder;
	
	private int gemCount;
	
	public int GemCount {
		get {
			return gemCount;
		}
		set {
			gemCount = value;
			// A new selector restarts the in-order sequence from the first gem.
			selector = GemOrderSelector.Create(this, gemCount, randomGemOrder);
		}
	}
	
	private GemOrderSelector selector;
	
	private MakeGemAI() {
		this.makeGemTimer = new Timer();
		makeGemTimer.AutoOff = false;
		makeGemTimer.TimeIsUpEvent += MakeGem;
		makeGemTimer.Active = false;
	}
	
	public static MakeGemAI Create(float minTime, float maxTime, bool randomGemOrder) {
		MakeGemAI ai = new MakeGemAI();
		ai.minTime = minTime;
		ai.maxTime = maxTime;
		ai.makeGemTimer.Time = ai.GetTime();
		ai.randomGemOrder = randomGemOrder;
		ai.GemCount = 1;
		return ai;
	}
	
	private float GetTime() {
		return UnityEngine.Random.Range(minTime, maxTime);
	}
	
	private void MakeGem() {
		selector.TriggerNextGem();
		// Draws a fresh interval after each firing, so consecutive gems are spaced unevenly.
		makeGemTimer.Time = GetTime();
	}
	
	public void OnUpdate(float tpf) {
		makeGemTimer.Update(tpf);
	}
	
	public void Enable() {
		makeGemTimer.Active = true;
	}
	
	public void Disable() {
		makeGemTimer.Active = false;
	}
	
	private class GemOrderSelector {
		
		private int actualIndex = -1;
		private bool randomOrder;
		private int gemCount;
		private MakeGemAI ai;
		
		private GemOrderSelector() { }
		
		public static GemOrderSelector Create(MakeGemAI ai, int gemCount, bool random) {
			return new GemOrderSelector() {ai = ai, gemCount = gemCount, randomOrder = random};
		}
		
		public void TriggerNextGem() {
			if (randomOrder) {
				TriggerNextRandomGem();
			} else {
				TriggerNextOrderGem();
			}
		}
		
		private void TriggerNextRandomGem() {
			// Random.Range with ints excludes gemCount, so a count of 2 picks index 0 or 1.
			int i = UnityEngine.Random.Range(0, gemCount);
			TriggerMakeGemEvent(i);
		}
		
		private void TriggerNextOrderGem() {
			actualIndex++;
			// Cycles 0, 1, 2, 0, ... for three gems; the index starts at -1, so the first call
			// yields 0.
			if (actualIndex > gemCount - 1) {
				actualIndex = 0;
			}
			TriggerMakeGemEvent(actualIndex);
		}
		
		private void TriggerMakeGemEvent(int index) {
			if (index == 0) {
				if (ai.MakeGem1Event != null) {
					ai.MakeGem1Event();
				}
			} else if (index == 1) {
				if (ai.MakeGem2Event != null) {
					ai.MakeGem2Event();
				}
			} else {
				if (ai.MakeGem3Event != null) {
					ai.MakeGem3Event();
				}
			}
		}
	}
}
