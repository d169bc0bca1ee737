/*
 * Creates a fixed number of AudioSource channels and, once a battle manager appears, starts every
 * clip looping at full volume, one clip per free channel. Clips beyond the channel count are
 * skipped because FindChannel then returns -1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csMusic : MonoBehaviour
{
	[SerializeField]
	private int channelCount;
	private IList<AudioSource> _channels;
	[SerializeField]
	private AudioClip[] clips;

	void Awake()
	{
		_channels = new List<AudioSource> ();
		for (int i = 0; i < channelCount; i++) {
			_channels.Add (gameObject.AddComponent<AudioSource> ());
		}
	}

	void Start()
	{
		if(!csData.Inst.IsMscMute){
			StartCoroutine("Check");
		}
	}

	IEnumerator Check()
	{
		// Polls once per frame until csBattleManager or csSpecial exists; never started if music
		// is muted at Start.
		while(true){
			if(csBattleManager.Inst){
				for(int i=0 ; i<clips.Length ; i ++){
					PlaySound(i, true, 1f);
				}
				yield break;
			}else if(csSpecial.Inst){
				for(int i=0 ; i<clips.Length ; i ++){
					PlaySound(i, true, 1f);
				}
				yield break;
			}
			
			yield return null;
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
		_channels[ch].Play();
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
