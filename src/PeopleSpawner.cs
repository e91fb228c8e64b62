/*
 * Spawns the rocket's passengers onto the planet one at a time, 0.25 s apart, capped at 50. Each
 * spawn plays a sound, creates IngamePlanet's person prefab at this spawner, registers it in
 * IngamePlanet.PeopleOnPlanet, and calls SetOnSurface(true) so it starts walking.
 */
using UnityEngine;

public class PeopleSpawner : MonoBehaviour {
	public void StartSpawn() {
		int people = ResourceManager.CurrentPeopleInRocket;
		people = Mathf.Clamp(people, 0, 50);

		if (people <= 0)
			return;

		StartCoroutine(SpawnRoutine(people));
	}
	
	private System.Collections.IEnumerator SpawnRoutine(int peopleCount) {
		while (peopleCount > 0) {
			SpawnPerson();
			peopleCount--;
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	private void SpawnPerson() {
		AudioManager.Instance.PlaySFX(AudioManager.Instance.Clips.peopleAppearOnMars, 0.2f, 1f);

		GameObject go = Instantiate(IngamePlanet.Instance.m_personPrefab, transform.position, Quaternion.identity);
		PeopleOnPlanet p = go.GetComponent<PeopleOnPlanet>();

		IngamePlanet.Instance.PeopleOnPlanet.Add(p);

		p.SetOnSurface(true);
	}
}
