/*
 * State shared by cinematic events: a settable Diary GameObject and a subtitle string.
 */
using UnityEngine;

public interface ICinematicsContext {
	GameObject Diary{
		get;
		set;
	}

	string Subtitles{
		get;
		set;
	}
}
