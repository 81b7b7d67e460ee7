using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class JukeBox : MonoBehaviour {
	public List<AudioClip> musicCollection;
	public AudioSource audioSource;
	public int clipPlayingIndex;
	// Use this for initialization
	void Start () {
		StartCoroutine(IPlayJukeBox());
	}


	public IEnumerator IPlayJukeBox() {
		// Checks once a second; the first clip played is clipPlayingIndex's, and after the last clip
		// playback wraps back to index 0. An empty list makes the index lookup throw.
		while(true) {
				if (audioSource.isPlaying == false)		{
					if (audioSource.clip != null)
						clipPlayingIndex +=1;
					if((clipPlayingIndex) > musicCollection.Count-1)	{
						clipPlayingIndex = 0;
					}
					audioSource.clip = musicCollection[clipPlayingIndex];
					audioSource.Play();
				}
				yield return new WaitForSeconds(1);

		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
