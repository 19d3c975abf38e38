/*
 * Keeps a list of named countdown timers for one object, each a ChildDurationObj found by linear
 * name search. AddDuration creates or restarts a timer. Update counts each unpaused timer down
 * toward its timeStamp and pauses it at zero. Callers poll OnEnded or IsRunning by name, and
 * StopDuration and CancellAll push timeDuration to -100, which OnEnded never treats as ended.
 */
using UnityEngine;
using System.Collections.Generic;

public class DurationObj : MonoBehaviour {
	public List<ChildDurationObj> durations = new List<ChildDurationObj>();

	void Start () {
	}
	
	public void AddDuration(string newName, float newDurationBySecond){
		bool found = false;
		// An existing timer with that name is reinitialised and restarted instead of being added
		// again.
		foreach(ChildDurationObj d in durations){
			if(d.nameDuration == newName){
				found = true;
				d.InitDuration (newDurationBySecond);
				d.StartDuration ();
			}
		}
		if(!found){
			durations.Add (new ChildDurationObj(newName, newDurationBySecond));
			foreach(ChildDurationObj d in durations){
				if(d.nameDuration == newName){
					d.StartDuration ();
				}
			}
		}
	}

	public float GetTimeDuration(string nameDuration){
		// Returns -1 when no timer has that name; if several match, the last one wins.
		float ret = -1;
		foreach (ChildDurationObj d in durations) {
			if(d.nameDuration == nameDuration){
				ret = d.timeDuration;
			}
		}
		return ret;
	}

	public void RestartDuration(string nameDuration){
		foreach (ChildDurationObj d in durations) {
			if(d.nameDuration == nameDuration){
				d.InitDuration (d.initDuration);
				d.StartDuration ();
			}
		}
	}

	public void SetTimeDuration(string nameDuration, float newTimeDuration){
		foreach (ChildDurationObj d in durations) {
			if(d.nameDuration == nameDuration){
				d.InitDuration (newTimeDuration);
				d.StartDuration ();
			}
		}
	}

	public void StartDuration(string nameDuration){
		foreach (ChildDurationObj d in durations) {
			if(d.nameDuration == nameDuration){
				d.StartDuration ();
			}
		}
	}

	public void SetPauseAll(){
		foreach (ChildDurationObj d in durations) {
			d.pause = true;
		}
	}
	public void SetPause(string nameDuration, bool enabled){
		foreach (ChildDurationObj d in durations) {
			if(d.nameDuration == nameDuration){
				d.pause = enabled;
			}
		}
	}
	public void SetResumeAll(){
		foreach (ChildDurationObj d in durations) {
			d.pause = false;
		}
	}
	public void CancellAll(){
		foreach (ChildDurationObj d in durations) {
			d.running = false;
			d.running2 = 2;
			d.timeDuration = -100;
		}
	}
	public void StopDuration(string nameDuration){
		foreach (ChildDurationObj d in durations) {
			if(d.nameDuration == nameDuration){
				d.running = false;
				d.timeDuration = -100;
				d.pause = true;
			}
		}
	}

	public bool OnEnded(string nameDuration){
		bool ret = false;
		foreach (ChildDurationObj d in durations) {
			// Only timers between -100 (exclusive) and 0 count as ended. running2 0 means not yet
			// reported: the first call returns true and sets 1, the next sets 2, and later calls
			// stay false.
			if(d.nameDuration == nameDuration && d.timeDuration <= 0 && d.timeDuration > -100){
				if(d.running2 == 0){
					d.running2 = 1;
					ret = true;
				}else{
					d.running2 = 2;
					ret = false;
				}
			}
		}
		return ret;
	}

	public bool IsRunning(string nameDuration){
		bool ret = false;
		foreach (ChildDurationObj d in durations) {
			if(d.pause == false && d.nameDuration == nameDuration){
				ret = d.IsDurationRunning();
			}
		}
		return ret;
	}

	void Update(){
		foreach (ChildDurationObj d in durations) {
			if(d.pause == false){
				// Remaining time is timeStamp minus Time.time. Once that passes, it is pinned to 0
				// and paused, so OnEnded sees it on a later poll.
				if(d.timeStamp > Time.time){
					d.timeDuration = d.timeStamp - Time.time;
				}else{
					d.running = false;
					d.timeDuration = 0;
					d.pause = true;
				}
			}
		}
	}
}
