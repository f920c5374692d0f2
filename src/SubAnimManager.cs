/*
 * Plays animations from an indexed list and starts the particle systems on this object and its
 * children.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubAnimManager : MonoBehaviour 
{
	public List<Animation> SubAnimation = new List<Animation>();

	void PlayBySubID(int subID)
	{
		// Indices past the end of the list and empty slots are skipped without error.
		if(subID < SubAnimation.Count && SubAnimation[subID] != null)
			SubAnimation[subID].Play();
	}

	void PlayFightVO()
	{

	}

	void PlayCountdownSfx()
	{

	}

	void PlayAllParticleSystem()
	{
		var particles = GetComponentsInChildren<ParticleSystem>();
		foreach(var particle in particles)
			particle.Play();
	}
}
