/*
 * Toggles a fixed list of particle systems on and off, and spawns, plays and destroys a copy of a
 * skin particle system held in skinParticle.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleController : MonoBehaviour {

  private static ParticleController instance;

  public ParticleSystem skinParticle;

  public List<ParticleSystem> systems;

  public static ParticleController GetInstance() {
    return instance;
  }

  void Start() {
    instance = this;
  }

  public void EnableParticles() {
    foreach (ParticleSystem s in systems)  {
      s.gameObject.SetActive(true);
    }
  }

  public void DisableParticles() {
    foreach (ParticleSystem s in systems)  {
      s.gameObject.SetActive(false);
    }
  }

  public void PlaySkinParticles(ParticleSystem s) {
    skinParticle = Instantiate(s);
    skinParticle.Play();
  }

  public void KillSkinParticles() {
    if(skinParticle != null) {
      Destroy(skinParticle.gameObject);
      // Cleared so later calls do nothing until another copy is spawned.
      skinParticle = null;
    }
  }

}
