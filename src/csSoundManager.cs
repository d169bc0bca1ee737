using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sound effects and the lobby music on a few AudioSource channels, built like csMusic's. StopSound
/// keeps it silent until ResumeSound, which plays the looping clips again.
/// </summary>
public class csSoundManager : MonoBehaviour
{
	static csSoundManager inst;

	public static csSoundManager Inst
	{
		get
		{
			if(inst == null) inst = FindObjectOfType<csSoundManager>();
			return inst;
		}
	}

	public int channelCount;
	private IList<AudioSource> _channels;
	public AudioClip[] clips;

	bool isStopped = false;

	/// <summary>
	/// Public so a script that adds this component can set channelCount and clips and build the
	/// channels again.
	/// </summary>
	public void Awake()
	{
		_channels = new List<AudioSource> ();
		for (int i = 0; i < channelCount; i++) {
			_channels.Add (gameObject.AddComponent<AudioSource> ());
		}
	}

	public void PlaySound(int id, bool loop, float vol)
	{
		int ch = FindChannel();
		if (ch == -1) {
			return;
		}

		_channels[ch].clip = clips[id];
		_channels[ch].loop = loop;
		_channels[ch].volume = vol;
		if(!isStopped) _channels[ch].Play();
	}

	public void StopSound()
	{
		isStopped = true;
		for (int i=0 ; i<_channels.Count ; i ++){
			_channels[i].Stop();
		}
	}

	public void ResumeSound()
	{
		isStopped = false;
		for (int i=0 ; i<_channels.Count ; i ++){
			if(_channels[i].loop && _channels[i].clip != null) _channels[i].Play();
		}
	}

	public int FindChannel()
	{
		for (int i=0 ; i<channelCount ; i ++){
			if(_channels[i] != null && !_channels[i].isPlaying) {
				return i;
			}
		}

		return -1;
	}
}
